namespace lanviNix.Webservice.Classes
{
    /// <summary>
    /// Account data as sent by the service. The constructor fills every reference property, so a
    /// fresh instance has no null strings, arrays or preferences.
    /// </summary>
    public class Account
    {
        /// <summary>
        /// AccountId in the database. This field is readonly and is 
        /// used by the database triggers for the accounting
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// User has administrator rights
        /// </summary>
        public bool Administrator { get; set; }

        /// <summary>
        /// Fully qualified array of e-mail aliasses in format user@emaildomain
        /// </summary>
        public Alias[] Aliasses { get; set; }

        /// <summary>
        /// Balance of the account
        /// </summary>
        public double Balance { get; set; } // decimal is the prefered datatype in the program. However, this does not work very well with SOAP and VB

        /// <summary>
        /// Balance preformatted according to culture of the user account
        /// </summary>
        public string BalanceFormatted { get; set; }

        /// <summary>
        /// It is possible to charge a user or disable this option
        /// </summary>
        public ChargeFlag ChargeFlag { get; set; }

        /// <summary>
        /// Determines what kind of client is used. This could influence the
        /// capabilities of the job (finishing capabilities, media types, pin
        /// code access etc.)
        /// </summary>
        public ClientType ClientType { get; set; }

        public string Domain { get; set; }

        /// <summary>
        /// Has a valid email address
        /// </summary>
        public string Emailaddress { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Is activated via the email verification link
        /// </summary>
        public bool IsActivated { get; set; }

        /// <summary>
        /// Language preferences of the user
        /// </summary>
        public LanguageOptions Language { get; set; }

        public PrintingPreferences MpPrintingPreferences { get; set; }

        /// <summary>
        /// This is the personal identifier. This could be any kind
        /// of string value, but typically it can be username orstaff
        /// id or anything else.
        /// </summary>
        public string PersonallanviNixId { get; set; }

        /// <summary>
        /// If you have a personal printer within lanviNix, you can assign
        /// the user a personal printer. This printer will then be chosen
        /// as his personal printer
        /// </summary>
        public string PersonalPrinterName { get; set; }

        /// <summary>
        /// The pincode to open up the session to the users' account.
        /// </summary>
        public string PrimaryPin { get; set; }

        /// <summary>
        /// Secundary pincode is optional
        /// </summary>
        public string SecondaryPin { get; set; }

        /// <summary>
        /// Unique username
        /// </summary>
        public string UserName { get; set; }

        public Account()
        {
            AccountId = string.Empty;
            // Empty rather than null, so the aliases can be enumerated without a null check.
            Aliasses = new Alias[0];
            BalanceFormatted = string.Empty;
            // Charging starts enabled and stays so until set otherwise.
            ChargeFlag = ChargeFlag.True;
            // ClientType starts as Unknown and Language as GB, independent of
            // AppSettings.DefaultLanguage.
            ClientType = ClientType.Unknown;
            Domain = string.Empty;
            Emailaddress = string.Empty;
            Language = LanguageOptions.GB;
            // Always a separate instance, whose flags start false and whose preferences start at
            // their enums' zero members.
            MpPrintingPreferences = new PrintingPreferences();
            PersonallanviNixId = string.Empty;
            PersonalPrinterName = string.Empty;
            UserName = string.Empty;
            PrimaryPin = string.Empty;
            SecondaryPin = string.Empty;
            // Balance is a double, so amounts like 0.1 are not exact. BalanceFormatted holds the
            // culture-formatted text.
            Balance = 0;
        }
    }
    /// <summary>
    /// One e-mail alias of an account. Both flags start false and the address starts empty.
    /// </summary>
    public class Alias
    {
        public bool Activated { get; set; }
        public bool Delete { get; set; }
        public string EmailAlias { get; set; }
        public Alias()
        {
            Activated = false;
            Delete = false;
            EmailAlias = "";
        }
    }
}
