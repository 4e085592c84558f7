using System.Net;
using System.Net.Sockets;
using AppServiceHost;
using lanviNix.Webservice.Classes;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Logging.Abstractions;

namespace lanviNix.Webservice.Tests;

/// <summary>
/// Each test runs against its own instance of the service stand-in, on its data file, so what one
/// test changes does not meet another.
/// </summary>
public class AppServiceTests : IAsyncLifetime
{
    /// <summary>
    /// This key is passed to both host and client, and each side's CryptoHelper key is the SHA-256
    /// of it, so a mismatch would leave encrypted fields unreadable.
    /// </summary>
    const string AppKey = "test-app-key";
    /// <summary>
    /// Each test instance gets a new temporary folder. Because the path is absolute, Path.Combine
    /// in Build returns it unchanged instead of putting it under the content root.
    /// </summary>
    readonly string spool = Directory.CreateTempSubdirectory().FullName;
    WebApplication host = null!;
    AppService service = null!;

    public async Task InitializeAsync()
    {
        // Port 0 lets the system choose a free port, so test instances don't collide, and the
        // Warning log level keeps request logging out of the test output.
        host = StandIn.Build(["--urls", "http://127.0.0.1:0", "--AppKey", AppKey, "--SpoolFolder", spool, "--Logging:LogLevel:Default", "Warning"]);
        await host.StartAsync();
        // host.Urls is read after StartAsync, once it holds the bound address with its real port.
        service = new AppService(NullLogger.Instance) { BaseUrl = host.Urls.First(), AppKey = AppKey };
    }

    public async Task DisposeAsync()
    {
        await host.DisposeAsync();
        Directory.Delete(spool, true);
    }

    Task<LogInResult> LoginJdoe() => service.Login("jdoe", "Welcome1");

    static PrintTicket Ticket() => new() { Copies = 2, PageMediaSize = PageMediaSizePreference.ISOA4, PrintRange = "1-3" };

    static string Base64(string text) => Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));

    string Spooled(string fileName) => File.ReadAllText(Path.Combine(spool, fileName));

    [Fact]
    public async Task ConnectTellsWhetherTheServiceIsThere()
    {
        Assert.True(await service.Connect());

        // The probe binds port 0 only to learn a free port and then stops, so nothing is listening
        // at that address when Connect tries it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // A second instance elsewhere leaves the first one's settings alone.
        var elsewhere = new AppService(NullLogger.Instance) { BaseUrl = $"http://127.0.0.1:{port}" };
        Assert.False(await elsewhere.Connect());
        Assert.True(await service.Connect());
    }

    [Fact]
    public async Task LoginGivesTheDecryptedAccount()
    {
        var result = await LoginJdoe();

        Assert.Equal(LogInState.LoggedIn, result.LoginState);
        var account = result.Account;
        Assert.Equal(("ACC-1001", 1001, "jdoe", "jdoe@example.com", "local"), (account.AccountId, account.Id, account.UserName, account.Emailaddress, account.Domain));
        // A Balance of 12.5 matches the plain BalanceFormatted of "12.50".
        Assert.Equal((12.5, "12.50", ClientType.Local, LanguageOptions.GB, "4711"), (account.Balance, account.BalanceFormatted, account.ClientType, account.Language, account.PrimaryPin));
        Assert.Equal((ColorPreference.Monochrome, DuplexPreference.TwoSidedLongEdge, true),
            (account.MpPrintingPreferences.ColorPreference, account.MpPrintingPreferences.DuplexPreference, account.MpPrintingPreferences.ChangingColorEnabled));
        Assert.Equal("john.doe@example.com", Assert.Single(account.Aliasses).EmailAlias);
    }

    [Fact]
    public async Task ReadAccountGivesTheAccountAsTheServiceHoldsIt()
    {
        var result = await service.ReadAccount("ACC-1002");

        Assert.Equal(("asmith", "corp", true, ChargeFlag.False, LanguageOptions.NL),
            (result.Account.UserName, result.Account.Domain, result.Account.Administrator, result.Account.ChargeFlag, result.Account.Language));
    }

    [Fact]
    public async Task UpdateAccountSavesLanguagePreferencesAndAliases()
    {
        var logInResult = await LoginJdoe();
        logInResult.Account.Language = LanguageOptions.NL;
        logInResult.Account.MpPrintingPreferences.ColorPreference = ColorPreference.Color;
        logInResult.Account.Aliasses[0].Delete = true;
        logInResult.Account.Aliasses = [.. logInResult.Account.Aliasses, new Alias { EmailAlias = "jd@example.com", Activated = true }];

        Assert.Equal(UpdateAccountState.Succeeded, await service.UpdateAccount(logInResult));

        var account = (await service.ReadAccount("ACC-1001")).Account;
        // PagePerSheetPreference is left alone by the test, so it must come back as it was sent.
        Assert.Equal((LanguageOptions.NL, ColorPreference.Color, PagesPerSheetPreference.One),
            (account.Language, account.MpPrintingPreferences.ColorPreference, account.MpPrintingPreferences.PagePerSheetPreference));
        Assert.Equal("jd@example.com", Assert.Single(account.Aliasses).EmailAlias);
    }

    [Fact]
    public async Task ChangePasswordMakesLoginTakeTheNewOne()
    {
        Assert.Equal(ChangePasswordState.Succeeded, (await service.ChangePassword(await LoginJdoe(), "Welcome1", "Winter2026")).ChangePasswordState);

        Assert.Equal(LogInState.LoggedIn, (await service.Login("jdoe", "Winter2026")).LoginState);
        Assert.Equal(LogInState.InvalidPassword, (await LoginJdoe()).LoginState);
    }

    [Fact]
    public async Task LanguageTablesGiveTheTextsOfTheLanguage()
    {
        var table = await service.GetLanguageTable(LanguageOptions.NL);
        var dictionary = await service.GetLanguageTableAsDictionary(LanguageOptions.NL);

        Assert.Contains(table.LanguageItems, i => i.Name == "Login" && i.Value == "Inloggen");
        Assert.Equal(4, table.LanguageItems.Length);
        Assert.Equal("Inloggen", dictionary["Login"]);
    }

    [Fact]
    public async Task LinksAreThoseOfTheLanguage()
    {
        Assert.Equal("https://print.example.com/nl/voorwaarden", await service.GetConditionsUri(LanguageOptions.NL));
        Assert.Equal("https://print.example.com/en/support", await service.GetSupportUri(LanguageOptions.GB));
    }

    [Fact]
    public async Task PrintCapabilitiesListEachGroup()
    {
        var capabilities = await service.GetPrintCapabilities(LanguageOptions.GB);

        Assert.Equal(["OneSided", "TwoSidedLongEdge", "TwoSidedShortEdge"], capabilities.Duplex.Select(i => i.Value));
        Assert.Equal("Black and white", capabilities.Color[1].Text);
        // Paper size gives 3 items, orientation 2 and stapling 2, one group for each
        // PrintCapabilities property.
        Assert.Equal((3, 2, 2), (capabilities.PaperSize.Length, capabilities.PageOrientation.Length, capabilities.Stapling.Length));
    }

    [Fact]
    public async Task UploadFileAndPrintTicketSpoolsTheDocumentWithItsTicket()
    {
        var result = await service.UploadFileAndPrintTicket(await LoginJdoe(), Base64("%PDF-1.4 report"), "report.pdf", Ticket());

        Assert.Equal(UploadFileState.Succeeded, result.UploadFileState);
        Assert.Equal("%PDF-1.4 report", Spooled("report.pdf"));
        Assert.Contains("<PageMediaSize>ISOA4</PageMediaSize>", Spooled("report.pdf.ticket.xml"));
    }

    [Fact]
    public async Task DelegatedUploadAnswersWithAPincode()
    {
        var result = await service.DelegatedUploadFileAndPrintTicket(await LoginJdoe(), Base64("letter"), "letter.txt", Ticket());

        Assert.Equal(UploadFileState.Succeeded, result.UploadFileState);
        Assert.Matches("^[0-9]{6}$", result.Pincode);
        Assert.Equal("letter", Spooled("letter.txt"));
    }

    [Fact]
    public async Task ALargeFileInChunksIsJoinedInPartOrderAndSubmitted()
    {
        Assert.Equal(UploadFileState.Succeeded, (await service.UploadLargeFileInChunks(Base64("second "), "job-1", 2, false)).UploadFileState);
        Assert.Equal(UploadFileState.Succeeded, (await service.UploadLargeFileInChunks(Base64("first "), "job-1", 1, false)).UploadFileState);
        // The id is known but nothing is spooled yet, which gives InProgress; an unknown id would
        // give Failed.
        Assert.Equal(UploadFileState.InProgress, (await service.GetUploadPrintDataResult("job-1")).UploadFileState);
        // The closing true marks the upload complete, and UploadPrintData answers Failed for an
        // upload not marked that way.
        await service.UploadLargeFileInChunks(Base64("third"), "job-1", 3, true);

        var result = await service.UploadPrintData(await LoginJdoe(), "job-1", "large.txt", Ticket(), OriginType.Mobile);

        Assert.Equal(UploadFileState.Succeeded, result.UploadFileState);
        Assert.Equal(UploadFileState.Succeeded, (await service.GetUploadPrintDataResult("job-1")).UploadFileState);
        Assert.Equal("first second third", Spooled("large.txt"));
    }

    [Fact]
    public async Task VoucherToCashCreditsTheAccount()
    {
        var result = await service.VoucherToCash(await LoginJdoe(), "VOUCHER-10");

        Assert.Equal((true, 10.0), (result.Succeeded, result.Amount));
        // The starting balance of 12.5 plus the voucher's 10 gives 22.5.
        Assert.Equal(22.5, (await service.ReadAccount("ACC-1001")).Account.Balance);
    }

    [Fact]
    public async Task GetKioskAccountGivesTheDecryptedKioskAccount()
    {
        var result = await service.GetKioskAccount();

        Assert.Equal((9001, "KIOSK-1", "kiosk", ClientType.Kiosk), (result.Account.Id, result.Account.AccountId, result.Account.UserName, result.Account.ClientType));
        Assert.NotEqual("", result.CheckCode);
    }

    [Fact]
    public async Task LoginRefusesWrongPasswordsAndUnknownUsers()
    {
        Assert.Equal(LogInState.InvalidPassword, (await service.Login("jdoe", "wrong")).LoginState);
        Assert.Equal(LogInState.AccountNotExist, (await service.Login("nobody", "Welcome1")).LoginState);
        Assert.Equal(LogInState.UserNameIsEmpty, (await service.Login("", "Welcome1")).LoginState);
        Assert.Equal(LogInState.PasswordIsEmpty, (await service.Login("jdoe", "")).LoginState);
    }

    [Fact]
    public async Task ChangePasswordRefusesAWrongCurrentOrEmptyNewPassword()
    {
        var logInResult = await LoginJdoe();

        Assert.Equal(ChangePasswordState.InvalidCurrentPassword, (await service.ChangePassword(logInResult, "wrong", "Winter2026")).ChangePasswordState);
        // An empty new password is refused before the current one is compared, so even the correct
        // "Welcome1" gives PasswordIsEmpty, and neither call changes the password.
        Assert.Equal(ChangePasswordState.PasswordIsEmpty, (await service.ChangePassword(logInResult, "Welcome1", "")).ChangePasswordState);
        Assert.Equal(LogInState.LoggedIn, (await LoginJdoe()).LoginState);
    }

    [Fact]
    public async Task AVoucherIsCreditedOnlyOnce()
    {
        var logInResult = await LoginJdoe();
        await service.VoucherToCash(logInResult, "VOUCHER-25");

        // A voucher already used and an unknown code both give (false, 0.0), and neither changes
        // the balance.
        foreach (var code in new[] { "VOUCHER-25", "NO-SUCH-VOUCHER" })
        {
            var result = await service.VoucherToCash(logInResult, code);
            Assert.Equal((false, 0.0), (result.Succeeded, result.Amount));
        }
        // 12.5 plus 25 from the first redemption gives 37.5, proving the repeat added nothing.
        Assert.Equal(37.5, (await service.ReadAccount("ACC-1001")).Account.Balance);
    }

    [Fact]
    public async Task UploadsFailForUnknownIdsEmptyContentAndUnknownAccounts()
    {
        Assert.Equal(UploadFileState.Failed, (await service.UploadPrintData(await LoginJdoe(), "no-such-id", "x.txt", Ticket(), OriginType.Mobile)).UploadFileState);
        Assert.Equal(UploadFileState.Failed, (await service.GetUploadPrintDataResult("no-such-id")).UploadFileState);
        // Empty content is refused before the id is even looked at, so "job-2" is never recorded.
        Assert.Equal(UploadFileState.ContentIsEmpty, (await service.UploadLargeFileInChunks("", "job-2", 1, true)).UploadFileState);
        // Content and file name are both non-empty, so the unknown account ACC-0 is what fails.
        // The nested initializer sets AccountId on the Account the LogInResult already holds.
        Assert.Equal(UploadFileState.InvalidLogInResultValidation,
            (await service.UploadFileAndPrintTicket(new LogInResult { Account = { AccountId = "ACC-0" } }, Base64("x"), "x.txt", Ticket())).UploadFileState);
    }
}
