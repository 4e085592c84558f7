/*
 * Four flags reporting a password reset's outcome, all starting false.
 */
namespace lanviNix.Webservice.Classes
{
    public class ResetPasswordResult
    {
        public bool ByClientCreated { get; set; }
        public bool ClientExist { get; set; }
        public bool EmailSend { get; set; }
        public bool IsActivated { get; set; }
    }
}
