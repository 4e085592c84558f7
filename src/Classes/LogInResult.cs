namespace lanviNix.Webservice.Classes
{
    /// <summary>
    /// Starts with state Unknown, an empty non-null Account, an empty check code and
    /// LdapAuthenticated false.
    /// </summary>
    public class LogInResult
    {
        /// <summary>
        /// Shows the account information
        /// </summary>
        public Account Account { get; set; } = new Account();

        /// <summary>
        /// Check code used for authenticating kiosk accounts.
        /// </summary>
        public string CheckCode { get; set; } = "";

        /// <summary>
        /// Shows if the authentication has been successfull (by SSO)
        /// </summary>
        public bool LdapAuthenticated { get; set; }

        /// <summary>
        /// User completed the login process successfully.
        /// </summary>
        public LogInState LoginState { get; set; } = LogInState.Unknown;
    }
}
