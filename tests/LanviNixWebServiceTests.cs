/*
 * Runs AppService calls against a local listener started by Listen, which records each incoming
 * SOAP request and answers with a canned envelope. One test checks everything the outgoing request
 * carries: routing through a proxy, the SOAPAction and bearer headers, one header per setting, and
 * parameters encrypted with the app key under the vector sent as CheckCode. The other test checks
 * that a SOAP fault returned with status 500 both reaches the logger and surfaces as a thrown
 * Exception carrying the fault string.
 */
using System.Net;
using System.Xml.Linq;
using lanviNix.Webservice.Classes;
using lanviNix.Webservice.Tools;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace lanviNix.Webservice.Tests;

public class LanviNixWebServiceTests
{
    /// <summary>
    /// One captured request: the headers flattened to strings, the host name from the Host header,
    /// the path and the parsed envelope.
    /// </summary>
    record Request(Dictionary<string, string> Headers, string Host, string Path, XElement Envelope);

    /// <summary>
    /// A listener on 127.0.0.1 that keeps each request and answers it with the body given.
    /// </summary>
    static async Task<(WebApplication, List<Request>)> Listen(int status, string body)
    {
        // Port 0 lets the system pick a free port, which callers read back from Urls; the Warning
        // log level keeps test output quiet.
        var app = WebApplication.Create(["--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default", "Warning"]);
        var requests = new List<Request>();
        // The catch-all route accepts a POST to any path, so the test can assert the path the
        // service chose.
        app.MapPost("/{**path}", async (HttpContext context) =>
        {
            var envelope = await XElement.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted);
            requests.Add(new Request(context.Request.Headers.ToDictionary(h => h.Key, h => h.Value.ToString()),
                context.Request.Host.Host, context.Request.Path, envelope));
            // The given body is wrapped in a SOAP envelope using the same XNS.soap namespace the
            // service reads.
            return Results.Content($"<s:Envelope xmlns:s=\"{XNS.soap}\"><s:Body>{body}</s:Body></s:Envelope>", "text/xml", statusCode: status);
        });
        await app.StartAsync();
        return (app, requests);
    }

    [Fact]
    public async Task ACallCarriesTheActionParametersAndSettings()
    {
        var (listener, requests) = await Listen(200,
            $"<ChangePasswordResponse xmlns=\"{XNS.tempuri}\"><ChangePasswordResult>InvalidCurrentPassword</ChangePasswordResult></ChangePasswordResponse>");
        await using var _ = listener;
        // BaseUrl names a .test host that is never contacted directly; the WebProxy carries the
        // request to the listener, so the Host header still shows appservice.test.
        var service = new AppService(NullLogger.Instance)
        {
            BaseUrl = "http://appservice.test", Proxy = new WebProxy(listener.Urls.First()), AppKey = "app-key", UserName = "app-user",
            Token = "app-token", Version = "2.1", AppId = "app-id", Application = "mobile", DeviceID = "device-7", Language = "NL",
            AppProxyToken = "proxy-token", Timeout = 5
        };

        // Only AccountId is set; the reply text InvalidCurrentPassword has to map onto the
        // matching ChangePasswordState value.
        var result = await service.ChangePassword(new LogInResult { Account = { AccountId = "A-1" } }, "old", "new");

        Assert.Equal(ChangePasswordState.InvalidCurrentPassword, result.ChangePasswordState);
        var request = Assert.Single(requests);
        Assert.Equal("appservice.test", request.Host);
        Assert.EndsWith("/AppService.svc", request.Path);
        Assert.Equal("\"http://tempuri.org/IAppService/ChangePassword\"", request.Headers["SOAPAction"]);
        Assert.Equal("Bearer proxy-token", request.Headers["Authorization"]);
        foreach (var (name, value) in new[] { ("UserName", "app-user"), ("Token", "app-token"), ("Version", "2.1"), ("AppId", "app-id"),
            ("Application", "mobile"), ("DeviceID", "device-7"), ("Language", "NL") })
        {
            Assert.Equal(value, request.Headers[name]);
        }
        // The app key is used for encryption but must not be sent as a header.
        Assert.False(request.Headers.ContainsKey("AppKey"));
        var xMethod = request.Envelope.Element(XNS.soap + "Body")!.Element(XNS.tempuri + "ChangePassword")!;
        // CheckCode holds the vector the service used, so a helper with the same key can decrypt
        // the encrypted fields of the call.
        var checkCode = xMethod.Element(XNS.tempuri + "CheckCode")!.Value;
        Assert.Equal("old", new CryptoHelper("app-key").Decrypt(xMethod.Element(XNS.tempuri + "CurrentPassword")!.Value, checkCode));
        // Nested objects are written in the ewo namespace, and their fields are encrypted as well.
        var xAccountId = xMethod.Element(XNS.tempuri + "LogInResult")!.Element(XNS.ewo + "Account")!.Element(XNS.ewo + "AccountId")!;
        Assert.Equal("A-1", new CryptoHelper("app-key").Decrypt(xAccountId.Value, checkCode));
    }

    [Fact]
    public async Task ASoapFaultIsLoggedAndMakesTheCallThrow()
    {
        var (listener, _) = await Listen(500, "<s:Fault><faultcode>s:Client</faultcode><faultstring>No such language</faultstring></s:Fault>");
        await using var _ = listener;
        var logger = new ListLogger();
        // No proxy here: BaseUrl points straight at the listener.
        var service = new AppService(logger) { BaseUrl = listener.Urls.First(), AppKey = "app-key" };

        // ThrowsAsync matches the exact type, so the fault must surface as a plain Exception and
        // not as a subclass.
        var error = await Assert.ThrowsAsync<Exception>(() => service.GetSupportUri(LanguageOptions.GB));

        Assert.Contains("No such language", error.Message);
        Assert.Contains(logger, message => message.Contains("No such language"));
    }

    /// <summary>
    /// Keeps each formatted log message so a test can search them.
    /// </summary>
    class ListLogger : List<string>, ILogger
    {
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter) =>
            Add(formatter(state, exception));
    }
}
