using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Xml.Linq;
using lanviNix.Webservice.Tools;
using Microsoft.Extensions.Logging;

namespace lanviNix.Webservice;

/// <summary>
/// The SOAP 1.1 client behind AppService. The settings go with every request as HTTP headers;
/// AppKey stays on this side, as the key of the CryptoHelper.
/// </summary>
public class LanviNixWebService
{
    public string BaseUrl { get; set; } = "";
    public string UserName { get; set; } = "";
    public string Token { get; set; } = "";
    public string Version { get; set; } = "";
    public string AppKey { get; set; } = "";
    public string AppId { get; set; } = "";
    public string Application { get; set; } = "";
    public string DeviceID { get; set; } = "";
    public string Language { get; set; } = "";
    public string AppProxyToken { get; set; } = "";
    /// <summary>
    /// The request timeout in seconds; 0 or less keeps the default.
    /// </summary>
    public int Timeout { get; set; }
    public IWebProxy? Proxy { get; set; }
    public ILogger? WsLogger { get; set; }

    /// <summary>
    /// Posts {method} with the children of parameters to BaseUrl + serviceUrl and returns the
    /// Body's first element ({method}Response) without namespaces. A SOAP Fault or a non-success
    /// status is logged and thrown.
    /// </summary>
    public async Task<XElement> CallSoapMethod(string serviceUrl, string contract, string method, XElement parameters)
    {
        // Only each parameter itself moves into the service namespace; its children keep theirs.
        var xMethod = new XElement(XNS.tempuri + method,
            parameters.Elements().Select(p => new XElement(XNS.tempuri + p.Name.LocalName, p.Attributes(), p.Nodes())));
        var xEnvelope = new XElement(XNS.soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", XNS.soap.NamespaceName),
            new XElement(XNS.soap + "Body", xMethod));

        using var handler = new HttpClientHandler { Proxy = Proxy, UseProxy = Proxy != null };
        using var client = new HttpClient(handler);
        if (Timeout > 0)
        {
            client.Timeout = TimeSpan.FromSeconds(Timeout);
        }
        using var request = new HttpRequestMessage(HttpMethod.Post, BaseUrl + serviceUrl)
        {
            Content = new StringContent(xEnvelope.ToString(SaveOptions.DisableFormatting), Encoding.UTF8, "text/xml")
        };
        request.Headers.Add("SOAPAction", $"\"{XNS.tempuri.NamespaceName}{contract}/{method}\"");
        foreach (var (name, value) in new[] { ("UserName", UserName), ("Token", Token), ("Version", Version), ("AppId", AppId),
            ("Application", Application), ("DeviceID", DeviceID), ("Language", Language) })
        {
            if (!string.IsNullOrEmpty(value))
            {
                request.Headers.Add(name, value);
            }
        }
        if (!string.IsNullOrEmpty(AppProxyToken))
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AppProxyToken);
        }

        using var response = await client.SendAsync(request);
        var text = await response.Content.ReadAsStringAsync();
        XElement? xBody = null;
        try
        {
            xBody = XElement.Parse(text).Element(XNS.soap + "Body");
        }
        catch (Exception)
        {
        }
        var xFault = xBody?.Element(XNS.soap + "Fault");
        if (xFault != null || !response.IsSuccessStatusCode || xBody == null)
        {
            var error = xFault != null
                ? $"SOAP Fault in {method}: {xFault.Element("faultstring")?.Value}"
                : $"{method} failed: HTTP {(int)response.StatusCode} {response.ReasonPhrase}";
            WsLogger?.LogError("{Error}", error);
            throw new Exception(error);
        }
        return xBody.Elements().First().WithoutNameSpaces();
    }
}
