/*
 * Pairs a new default Account with an empty check code, so neither starts null.
 */
namespace lanviNix.Webservice.Classes
{
    public class KioskAccountResult
    {
        public Account Account { get; set; }
        public string CheckCode { get; set; }
        public KioskAccountResult()
        {
            Account = new Account();
            CheckCode = "";
        }
    }
}
