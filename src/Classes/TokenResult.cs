/*
 * Holds a token, its validity in seconds as text, and an error message.
 */
namespace lanviNix.Webservice.Classes
{
	public class TokenResult
	{
		public string ErrorMessage { get; set; } = "";
		public string Token { get; set; } = "";
		public string ValidInSeconds { get; set; } = "";
	}
}
