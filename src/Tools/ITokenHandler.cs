/*
 * Contract for setting, reading and removing one access token string.
 */
namespace lanviNix.Webservice.Tools
{
	public interface ITokenHandler
	{
		string GetAccessToken();

		void RemoveAccessToken();

		void SetAccessToken(string token);
	}
}
