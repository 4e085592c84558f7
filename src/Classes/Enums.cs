namespace lanviNix.Webservice.Classes
{
    /// <summary>
    /// The members have no explicit values, so each one's number is its position. Inserting or
    /// reordering members changes the meaning of any stored or transmitted number.
    /// </summary>
    public enum AccountCreateState
    {
        ActivationEmailSend,
        EmailAddressIsEmpty,
        PasswordIsEmpty,
        PasswordNotComplexEnough,
        InValidEmailAddress,
        NotCreated,
        IdentifierInUse,
        CouldNotSendActivationEmail,
        EmailAddressNotMatchAllowedDomain,
        NotAllowed,
        UserNameIsEmpty,
        CardNumberIsEmpty,
        InValidCardNumber,
        PrimaryPincodeNotUnique,
        AccountCreated
    }

    /// <summary>
    /// Succeeded is member 0, so an unset field of this type reads as success.
    /// </summary>
    public enum ChangePasswordState
    {
        Succeeded,
        PasswordIsEmpty,
        PasswordNotComplexEnough,
        NotSucceeded,
        InvalidLogInResultValidation,
        InvalidCurrentPassword
    }
	/// <summary>
	/// True is 0 and False is 1, the reverse of a bool cast. For example, (ChargeFlag)0 is True and
	/// default(ChargeFlag) is True.
	/// </summary>
	public enum ChargeFlag
	{
		True,
		False,
	}
    ///<summary>
    /// Setting to determine if a client is enabled for public access
    ///</summary>
    public enum ClientType
    {
        ///<summary>
        /// Enabled for local access
        ///</summary>
        Local,
        ///<summary>
        /// Enabled for ActiveDirectory corporate Access with own login screen
        ///</summary>
        Corporate,
        ///<summary>
        /// Enabled for Guest Access
        ///</summary>
        Guest,
        ///<summary>
        /// Enabled for IDP GUI
        ///</summary>
        IDPLocal,
        ///<summary>
        /// Enabled for IDP and Corporate Access
        ///</summary>
        IDPCorporate,
        ///<summary>
        /// Default Kiosk vanuit klant, standaard, out of the box, gebruiker managed accounts
        ///</summary>
        Kiosk,
        ///<summary>
        /// Default IDPOnly
        ///</summary>
        IDPOnly,
        ///<summary>
        /// Type whereas not sufficient information is provided
        ///</summary>
        Unknown
    }

	/// <summary>
	/// Valid color options for printing
	/// </summary>
	public enum ColorPreference
	{
		///<summary>
		/// printer driver chooses the color setting.
		///</summary>
		Color = 1,

		///<summary>
		/// Black and white where appropriate. Color rendered gray-scale intensities with dithering.
		///</summary>
		Grayscale = 2,

		///<summary>
		/// Black and white only with dithering.
		///</summary>
		Monochrome = 3,

		///<summary>
		/// not specified
		///</summary>
		Unknown = 0
	}

	/// <summary>
	/// Valid values for setting duplex printing
	/// </summary>
	public enum DuplexPreference
	{
		///<summary>
		/// Single sided printing.
		///</summary>
		OneSided = 1,

		///<summary>
		/// Two-sided printing where the reverse side is rotated along the vertical axis.
		///</summary>
		TwoSidedLongEdge = 3,

		///<summary>
		/// Two-sided printing where the reverse side is rotated along the horizontal axis.
		///</summary>
		TwoSidedShortEdge = 2,

		///<summary>
		/// not specified
		///</summary>
		Unknown = 0
	}

	/// <summary>
	/// None is not member 0. The default value is AccountNotFound, so an unset field reads as that
	/// error rather than as None. Members are numbered by position, so new ones belong at the end.
	/// </summary>
	public enum ExceptionType
	{
		/// <summary>
		/// Account with provided identifier not found
		/// </summary>
		AccountNotFound,

		/// <summary>
		/// Account not logged in or session expired
		/// </summary>
		AccountNotLoggedIn,

		/// <summary>
		/// Creating a new account did not succeed.
		/// </summary>
		CreateAccountFailed,

		/// <summary>
		/// Log In attempt failed
		/// </summary>
		LogInFailed,

		/// <summary>
		/// Updating account result
		/// </summary>
		UpdateAccountFailed,

		/// <summary>
		/// Upload of file to lanviNix server failed
		/// </summary>
		UploadFileFailed,

		/// <summary>
		/// Part of the request (content) is empty
		/// </summary>
		ContentIsEmpty,

		/// <summary>
		/// Unknown/unhandled cause
		/// </summary>
		Unknown,

		/// <summary>
		/// Part of the request (filename) is empty
		/// </summary>
		FileNameIsEmpty,

		/// <summary>
		/// Account upon login is deemed not activated
		/// </summary>
		AccountNotActivated,

		/// <summary>
		/// No organisation is assigned to the account
		/// </summary>
		NoOrganisationAssigned,

		/// <summary>
		/// Serialization exception
		/// </summary>
		SerializationException,

		/// <summary>
		/// Voucher to cash failed: Invalid voucher code
		/// </summary>
		InvalidVoucherCode,

		/// <summary>
		/// Voucher to cash failed: Empty voucher code
		/// </summary>
		EmptyVoucherCode,

		/// <summary>
		/// Voucher to cash failed: voucher code not found
		/// </summary>
		VoucherCodeNotFound,

		/// <summary>
		/// Email address is empty/mandatory
		/// </summary>
		EmailAddressIsEmpty,

		/// <summary>
		/// Password is empty/mandatory
		/// </summary>
		PasswordIsEmpty,

		/// <summary>
		/// Email address has invalid syntax
		/// </summary>
		InValidEmailAddress,

		/// <summary>
		/// Password is invalid
		/// </summary>
		InValidPassword,

		/// <summary>
		/// SOAP exception
		/// </summary>
		SoapException,

		/// <summary>
		/// Password can not be changed for account that is maintained by external identity provider (e.g., Google, Facebook)
		/// </summary>
		PasswordCouldNotBeChangedForThisAccount,

		/// <summary>
		/// Default
		/// </summary>
		None,

		/// <summary>
		/// Upon login all login pages should be skipped and user is directly taken to internal page
		/// </summary>
		LoggedIn,

		/// <summary>
		/// invalid transition from one step to next step. Restart login process
		/// </summary>
		InvalidLogInResultValidation,

		/// <summary>
		/// Agreement has to be accepted before log in is possible
		/// </summary>
		AgreementAcceptanceRequired,

		/// <summary>
		/// The provided identity that can be used to resolve the account could not be determined to be an emailaddress or an AccountId
		/// </summary>
		IdentifierIsEmpty
	}

	/// <summary>
	/// Image type defines the purpose for which the image is used for.
	/// E.g. ImageType.CompanyLogo
	/// </summary>
	public enum ImageType
	{
		/// <summary>
		/// The organisation's logo, to be displayed on application screens
		/// </summary>
		CompanyLogo,
		
		/// <summary>
		/// Image for kiosk client application; dimension 282 x 500 pixels
		/// </summary>
		Image_282x500,

		/// <summary>
		/// eReader; dimension 422 x 750 pixels
		/// </summary>
		Image_422x750,

		/// <summary>
		/// Image with dimension 450 x 800 pixels
		/// </summary>
		Image_450x800,

		/// <summary>
		/// Image for smart board client application; dimension 1152 x 2048 pixels
		/// </summary>
		Image_1152x2048
	}

	/// <summary>
	/// The codes are numbered by position, so NL is 0 and is the value of any unset field. Append
	/// new languages at the end so existing numbers keep their meaning.
	/// </summary>
	public enum LanguageOptions
	{
		NL,
		DE,
		GB,
		IT,
		ES,
		FR,
		PT,
		NB,
		PL,
		CA,
		SV,
		JA,
		THA,
		CHT,
		CSY,
		RUS,
		KKZ,
		TUR,
		DAN
	}

    /// <summary>
    /// LoggedIn is member 0, so an uninitialized LogInState reads as a successful sign-in. Set the
    /// state explicitly.
    /// </summary>
    public enum LogInState
    {
        LoggedIn,
        UserNameIsEmpty,
        PasswordIsEmpty,
        AccountNotExist,
        InvalidPassword,
        AccountNotActivated,
        AgreementAcceptanceRequired,
		Unknown,
        RessetingPassword,
        AccountDisabled,
        AccountLocked,
        AccountSuspended,
        TooManyLoginAttempts,
        CaptchaRequired,
        AccountUnlocked
    }

	/// <summary>
	/// The delivery channel through which the printjob is submitted to lanviNix/capture cloud.
	/// </summary>
	public enum OriginType
	{
		/// <summary>
		/// Unspecified origin, could be valid but not set, or unspecified
		/// </summary>
		Unknown,

		/// <summary>
		/// iOS print
		/// </summary>
		AirPrint,

		/// <summary>
		/// email box
		/// </summary>
		Emailbox,

		/// <summary>
		/// IPP
		/// </summary>
		IPP,

		/// <summary>
		/// lanviNix webservice
		/// </summary>
		WebAPI,

		/// <summary>
		/// WebUpload or lanviNix webservice
		/// </summary>
		WebUpload,

		/// <summary>
		/// GoogleCloudPrint
		/// </summary>
		GoogleCloudPrint,

		/// <summary>
		/// Mobile app iOS & Android
		/// </summary>
		Mobile,

		/// <summary>
		/// Desktop app macos & ChromeOS
		/// </summary>
		Desktop,

		/// <summary>
		/// Numbered by position like the rest of this enum. Inserting a member here would shift
		/// LanviNixClient from 10.
		/// </summary>
		UniversalPrint,

		/// <summary>
		/// lanviNixClient windows 
		/// </summary>
		LanviNixClient
	}

	///<summary>
	/// Valid page media sizes for printing
	///</summary>
	public enum PageMediaSizePreference
	{
		///<summary>
		/// Not a standard paper size.
		///</summary>
		Custom = 0,
		/// <summary>
		/// The values are explicit and not in sequence, for example Letter is 1 and A4 is 9. Keep
		/// each number when adding or moving members, and any value not listed has no name.
		/// </summary>
		NorthAmerica11x17 = 17,
		NorthAmericaLegal = 5,
		NorthAmericaLetter = 1,
		NorthAmericaExecutive = 7,
		NorthAmericaStatement = 6,
		ISOA3 = 8,
		ISOA4 = 9,
		ISOA5 = 11,
		ISOA6 = 70,
		JISB4 = 12,
		JISB5 = 13,
		JISB6 = 88,
		NorthAmericaNumber10Envelope = 20,
		NorthAmericaMonarchEnvelope = 37,
		ISODLEnvelope = 27,
		ISOC6Envelope = 31,
		ISOC5Envelope = 28,
		JapanChou3Envelope = 73,
		JapanChou4Envelope = 74,
		JapanYou4Envelope = 91,
		JapanKaku2Envelope = 71,
		JapanHagakiPostcard = 43,
		JapanDoubleHagakiPostcardRotated = 82
	}

	///<summary>
	/// Valid values for print media types.
	///</summary>
	public enum PageMediaTypePreference
	{
		/// <summary>
		/// Values are explicit and sparse, with Plain at 1, Transparency at 2 and Glossy at 3, and
		/// the rest from 512 upward. No member is 0, so default(PageMediaTypePreference) has no
		/// name.
		/// </summary>
		PlainRecycled = 512,

		Plain = 1,

		Recycled = 514,

		Special = 515,

		Special2 = 516,

		Special3 = 517,

		MiddleThick = 522,

		Thick = 521,

		Thick2 = 523,

		Thick3 = 524,

		Thick4 = 525,

		Thin = 526,

		Transparency = 2,

		Translucent = 527,

		Color = 528,

		Color1 = 529,

		Color2 = 530,

		Letterhead = 531,

		Preprinted = 532,

		Prepunched = 538,

		Labels = 539,

		Bond = 540,

		Cardstock = 541,

		TabStock = 542,

		Yellow = 543,

		Green = 544,

		Blue = 545,

		Purple = 546,

		Ivory = 547,

		Orange = 548,

		Pink = 549,

		Red = 550,

		Gray = 551,

		Glossy = 3,

		Envelope = 559,

		Postcard = 560,

		InkjetPostcard = 561,

		InkjetPlainPaper = 558,

		Coated = 562
	}

	///<summary>
	/// Valid page orientations for printing
	///</summary>
	public enum PageOrientationPreference
	{
		///<summary>
		/// short edge of the paper at top, long edge along the left.
		///</summary>
		Landscape = 1,

		///<summary>
		/// long edge of the paper at top
		///</summary>
		Portrait = 2,

		///<summary>
		/// short edge of paper at the bottom, the long edge along the right. 
		///</summary>
		ReverseLandscape = 3,

		///<summary>
		/// Long edge of the paper at the bottom.
		///</summary>
		ReversePortrait = 4,

		/// <summary>
		/// Unknown is 0, so an unset orientation reads as Unknown rather than Portrait.
		/// </summary>
		Unknown = 0
	}

	///<summary>
	/// Valid values for setting the number of physical sheets (pages) to print on onto each logical sheet (page)
	///</summary>
	public enum PagesPerSheetPreference
	{
		///<summary>
		/// Exactly 1 physical page printed onto a logical page/sheet
		///</summary>
		One = 1,

		///<summary>
		/// Maximum 2 physical pages printed onto a logical page/sheet
		///</summary>
		Two = 2,

		///<summary>
		/// Maximum 4 physical pages printed onto a logical page/sheet
		///</summary>
		Four = 4,

		///<summary>
		/// Maximum 6 physical pages printed onto a logical page/sheet
		///</summary>
		Six = 6,

		///<summary>
		/// Maximum 9 physical pages printed onto a logical page/sheet
		///</summary>
		Nine = 9,

		///<summary>
		/// Maximum 16 physical pages printed onto a logical page/sheet
		///</summary>
		Sixteen = 16
	}

	/// <summary>
	/// Queue types for printers
	/// </summary>
	public enum PrintQueueType
	{
		/// <summary>
		/// LPR/LPD
		/// </summary>
		LPR,

		/// <summary>
		/// 'RAW' queue
		/// </summary>
		PassTrough,

		/// <summary>
		/// Members are numbered by position, so LPR is 0 and is the default.
		/// </summary>
		Direct
	}

	///<summary>
	/// Valid values for printer staples.
	///</summary>
	public enum StaplePreference
	{
		/// <summary>
		/// None is 10, not 0. An unset value reads as Unknown, which is 0, so "no staple" must be
		/// chosen explicitly.
		/// </summary>
		None = 10,

		///<summary>
		/// Saddle stitch
		///</summary>
		SaddleStitch = 1,

		/// <summary>
		/// The staple positions do not follow the order they are listed in. For example,
		/// StapleDualBottom is 7 while StapleDualLeft is 4, so never infer a value from its
		/// position.
		/// </summary>
		StapleBottomLeft = 2,

		StapleBottomRight = 3,

		StapleDualBottom = 7,

		StapleDualLeft = 4,

		StapleDualRight = 5,

		StapleDualTop = 6,

		StapleTopLeft = 8,

		StapleTopRight = 9,

		///<summary>
		/// not specified.
		///</summary>
		Unknown = 0
	}

	/// <summary>
	/// CouldNotUpdate is member 0, so an unset state reads as a failure. Members are numbered by
	/// position.
	/// </summary>
	public enum UpdateAccountState
	{
		/// <summary>
		/// Updating account failed
		/// </summary>
		CouldNotUpdate,

		/// <summary>
		/// Updating account succeeded
		/// </summary>
		Succeeded,

		/// <summary>
		/// External PersonId as provided upon creation or login by identity provider could not be updated, provided value invalid
		/// </summary>	
		CouldNotUpdateAccountId,

		/// <summary>
		/// Account not linked to organisation
		/// </summary>	
		CouldNotUpdateOrganisationId,

		/// <summary>
		/// Update my print ID failed
		/// </summary>
		CouldNotUpdatePersonallanviNixID,

		/// <summary>
		/// Update language failed
		/// </summary>	
		CouldNotUpdateLanguage,

		/// <summary>
		/// my print ID already in use
		/// </summary>	
		PersonallanviNixIdNotUnique,

		/// <summary>
		/// my print ID does not match the length criteria
		/// </summary>	
		PersonallanviNixIdDoesNotMatchCriteria,

		/// <summary>
		/// invalid transition from one step to next step. Restart login process
		/// </summary>
		InvalidLogInResultValidation,

		/// <summary>
		/// The alias couldn't be updated with this value because it doesn't meet the minimum requirements for an alias
		/// </summary>
		InvalidAlias,

		/// <summary>
		/// The alias couldn't be updated with this value because it's already in use by another account on this instance
		/// </summary>
		AliasAlreadyExist,

		/// <summary>
		/// For some unknown reason the alias couldn't be saved
		/// </summary>
		CouldNotSaveAlias
	}

	/// <summary>
	/// Succeeded is member 0 and is therefore the default. UploadFileResult sets Failed in its
	/// constructor for this reason.
	/// </summary>
	public enum UploadFileState
	{
		/// <summary>
		/// Submission through upload of  file(s) succeeded. 
		/// Print process is started
		/// </summary>
		Succeeded,

		/// <summary>
		/// Submission through upload of  file(s) failed.
		/// </summary>
		Failed,

		/// <summary>
		/// Part of the request (content) is empty
		/// </summary>
		ContentIsEmpty,

		/// <summary>
		/// Part of the request (file name) is empty. This member is numbered by position like the
		/// others.
		/// </summary>
		FileNameIsEmpty,

		/// <summary>
		/// invalid transition from one step to next step. Restart login process
		/// </summary>
		InvalidLogInResultValidation,

		/// <summary>
		/// He type is not supported by the system
		/// </summary>
		DocumentTypeNotSupported,

		/// <summary>
		/// The maximum file size control disallows further processing
		/// </summary>
		MaximumFileSizeExceeded,

		/// <summary>
		/// This member is numbered by position. Inserting a member above it shifts this value and
		/// every value after it.
		/// </summary>
		InvalidLanviNixTicket,

		/// <summary>
		/// The maximum files in zip control disallows further processing
		/// </summary>
		MaximumFilesInZipExceeded,

		/// <summary>
		/// This function is part of a non-standard lanviNix functionality without capabilities to submit files
		/// </summary>
		InvalidLicense,

		/// <summary>
		/// E.g. if mobile upload file is in progress.
		/// </summary>
		InProgress
	}
}
