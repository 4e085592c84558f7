using System.Xml.Linq;

namespace lanviNix.Webservice.Tools
{
    /// <summary>
    /// The XML namespaces of the service's SOAP messages.
    /// </summary>
    public static class XNS
    {
        /// <summary>
        /// The SOAP 1.1 envelope.
        /// </summary>
        public static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// The service's own namespace: its operations and their parameters.
        /// </summary>
        public static readonly XNamespace tempuri = "http://tempuri.org/";

        /// <summary>
        /// The data members of the account and print ticket.
        /// </summary>
        public static readonly XNamespace ewo = "http://schemas.datacontract.org/2004/07/lanviNix.Webservice.Classes";
    }
}
