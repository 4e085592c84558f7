/*
 * Obtains an OAuth access token through MSAL for a public client app on Android and keeps the
 * latest token and its expiry text. Callers set Tenant, ClientId, Scope and
 * ParentActivityOrWindow, then call GetAccessToken, which checks the three strings and delegates
 * to GetAppProxyToken. That method builds the MSAL client once, tries silent acquisition with the
 * first cached account, and falls back to interactive sign-in only when MSAL says UI is required.
 * Failures reach callers as an empty string rather than an exception.
 */
using Microsoft.Identity.Client;
using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace lanviNix.Webservice
{
  public class AppProxy
  {
    public Android.App.Activity ParentActivityOrWindow { get; set; } = null!;
    public string Tenant { get; set; } = string.Empty;
    public string ClientId { get; set; } = string.Empty;
    public string Scope { get; set; } = string.Empty;
    public string AppProxyExpiresOn { get; private set; } = string.Empty;
    public string AppProxyToken { get; private set; } = string.Empty;
    public string CacheDirectory { get; set; } = string.Empty;
    /// <summary>
    /// Built lazily on the first token request and reused afterwards, so later changes to ClientId
    /// or Tenant don't reach an existing client.
    /// </summary>
    IPublicClientApplication IdentityClient { get; set; } = null!; 
    public AppProxy()
    {
      
    }
    private async Task<AuthenticationResult> GetAppProxyToken()
    {
      try
      {
        // Scope is comma-separated, so "a,b" gives two scopes; surrounding spaces are kept.
        var scopes = Scope.Split(',');
        IdentityClient ??= PublicClientApplicationBuilder.Create(ClientId)
            .WithAuthority(AzureCloudInstance.AzurePublic, Tenant, true)
            .WithRedirectUri("ricohlanvinixmobileappproxy://auth")
            .WithParentActivityOrWindow(() =>  ParentActivityOrWindow )
            .Build();
        var accounts = await IdentityClient.GetAccountsAsync();
        AuthenticationResult? result = null;
        bool tryInteractiveLogin = false;
        try
        {
          // With no cached account FirstOrDefault passes null, which leads MSAL to require UI and
          // so to interactive sign-in.
          result = await IdentityClient.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).ExecuteAsync()
            .ConfigureAwait(false);
        }
        catch (MsalUiRequiredException)
        {
          // Only this exception type triggers interactive sign-in; any other failure leaves result
          // null and ends in the throw below.
          tryInteractiveLogin = true;
        }
        catch (Exception)
        {
        }
        if (tryInteractiveLogin)
        {
          try
          {
            result = await IdentityClient.AcquireTokenInteractive(scopes).ExecuteAsync();
          }
          catch (Exception)
          {
          }
        }
        if (result != null)
        {
          return result;
        }
        // Caught by the outer handler, which logs the message and throws again.
        throw new Exception("Could not get access token");
      }
      catch (Exception ex)
      {
        Console.WriteLine("Error getting AppProxy token: " + ex.Message);
        throw new Exception("Could not get access token");
      }
    }
    public async Task<string> GetAccessToken()
    {
      try
      {
        // Any missing setting returns an empty string without contacting the identity service.
        if (string.IsNullOrEmpty(Tenant)) { return string.Empty; }
        if (string.IsNullOrEmpty(ClientId)) { return string.Empty; }
        if (string.IsNullOrEmpty(Scope)) { return string.Empty; }
        var token = await GetAppProxyToken();
        if (token != null)
        {
          if (!string.IsNullOrEmpty(token.AccessToken))
          {
            // Both properties change only on success and otherwise keep their earlier values.
            AppProxyExpiresOn = token.ExpiresOn.ToString();
            AppProxyToken = token.AccessToken;
            return token.AccessToken;
          }
          else
          {
            return string.Empty;
          }
        }
        else
        {
          return string.Empty;
        }
      }
      catch
      {
        return string.Empty;
      }
    }
  }
}
