/*
 * Checks that GetAccessToken gives "" when AppProxy is unconfigured and when only Tenant and
 * ClientId are set.
 */
namespace lanviNix.Webservice.Tests;

public class AppProxyTests
{
    [Fact]
    public async Task GetAccessTokenGivesEmptyWhenNotConfigured()
    {
        Assert.Equal("", await new AppProxy().GetAccessToken());
        Assert.Equal("", await new AppProxy { Tenant = "contoso", ClientId = "client" }.GetAccessToken());
    }
}
