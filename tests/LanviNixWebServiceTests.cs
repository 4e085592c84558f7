using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using lanviNix.Webservice.Classes;
using lanviNix.Webservice.Tools;
using Microsoft.Extensions.Logging.Abstractions;

// AppService keeps one static connection, so the tests that set it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lanviNix.Webservice.Tests;

public class LanviNixWebServiceTests
{
    static (HttpListener, string) Listen()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add(url + "/");
        listener.Start();
        return (listener, url);
    }

    static async Task<(HttpListenerRequest, XElement)> Answer(HttpListener listener, int status, string body)
    {
        var context = await listener.GetContextAsync();
        var request = XElement.Load(context.Request.InputStream);
        context.Response.StatusCode = status;
        var bytes = Encoding.UTF8.GetBytes($"<s:Envelope xmlns:s=\"{XNS.soap}\"><s:Body>{body}</s:Body></s:Envelope>");
        await context.Response.OutputStream.WriteAsync(bytes);
        context.Response.Close();
        return (context.Request, request);
    }

    [Fact]
    public async Task ACallCarriesTheActionParametersAndSettings()
    {
        var (listener, url) = Listen();
        using var _ = listener;
        var service = new AppService(NullLogger.Instance)
        {
            BaseUrl = url, AppKey = "app-key", UserName = "app-user", Token = "app-token", Version = "2.1", AppId = "app-id",
            Application = "mobile", DeviceID = "device-7", Language = "NL", AppProxyToken = "proxy-token", Timeout = 5
        };

        var call = service.ChangePassword(new LogInResult { Account = { AccountId = "A-1" } }, "old", "new");
        var (request, envelope) = await Answer(listener, 200,
            $"<ChangePasswordResponse xmlns=\"{XNS.tempuri}\"><ChangePasswordResult>InvalidCurrentPassword</ChangePasswordResult></ChangePasswordResponse>");

        Assert.Equal(ChangePasswordState.InvalidCurrentPassword, (await call).ChangePasswordState);
        Assert.EndsWith("/AppService.svc", request.Url!.AbsolutePath);
        Assert.Equal("\"http://tempuri.org/IAppService/ChangePassword\"", request.Headers["SOAPAction"]);
        Assert.Equal("Bearer proxy-token", request.Headers["Authorization"]);
        foreach (var (name, value) in new[] { ("UserName", "app-user"), ("Token", "app-token"), ("Version", "2.1"), ("AppId", "app-id"),
            ("Application", "mobile"), ("DeviceID", "device-7"), ("Language", "NL") })
        {
            Assert.Equal(value, request.Headers[name]);
        }
        Assert.Null(request.Headers["AppKey"]);
        var xMethod = envelope.Element(XNS.soap + "Body")!.Element(XNS.tempuri + "ChangePassword")!;
        var checkCode = xMethod.Element(XNS.tempuri + "CheckCode")!.Value;
        Assert.Equal("old", new CryptoHelper("app-key").Decrypt(xMethod.Element(XNS.tempuri + "CurrentPassword")!.Value, checkCode));
        var xAccountId = xMethod.Element(XNS.tempuri + "LogInResult")!.Element(XNS.ewo + "Account")!.Element(XNS.ewo + "AccountId")!;
        Assert.Equal("A-1", new CryptoHelper("app-key").Decrypt(xAccountId.Value, checkCode));
    }

    [Fact]
    public async Task ASoapFaultMakesTheCallThrow()
    {
        var (listener, url) = Listen();
        using var _ = listener;
        var service = new AppService(NullLogger.Instance) { BaseUrl = url, AppKey = "app-key" };

        var call = service.GetSupportUri(LanguageOptions.GB);
        await Answer(listener, 500, "<s:Fault><faultcode>s:Client</faultcode><faultstring>No such language</faultstring></s:Fault>");

        var error = await Assert.ThrowsAsync<Exception>(() => call);
        Assert.Contains("No such language", error.Message);
    }
}
