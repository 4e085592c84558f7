/*
 * Carries four string fields describing a service provider entry, each starting as an empty
 * string.
 */
namespace lanviNix.Webservice.Classes
{
	public class ServiceProviderItem
	{
		public string AccountClientType { get; set; } = "";
		public string AuthenticationType { get; set; } = "";
		public string Caption { get; set; } = "";
		public string ImageUrl { get; set; } = "";
	}
}
