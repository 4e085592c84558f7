// Uses the library as the app does, against the AppService stand-in (stubs/AppServiceHost):
// dotnet run --project example -- http://127.0.0.1:5080 stand-in-app-key jdoe Welcome1 README.md
using lanviNix.Webservice;
using lanviNix.Webservice.Classes;
using Microsoft.Extensions.Logging;

// Exactly five arguments are expected, in the order of the usage line; any other count prints the
// usage line and exits with 1.
if (args.Length != 5)
{
    Console.WriteLine("Usage: example SERVICE-URL APP-KEY USERNAME PASSWORD FILE");
    return 1;
}

using var loggerFactory = LoggerFactory.Create(logging => logging.AddConsole());
var service = new AppService(loggerFactory.CreateLogger<AppService>()) { BaseUrl = args[0], AppKey = args[1] };

// The Connect result is only printed, and the run goes on to Login whatever it is.
Console.WriteLine($"Connect: {await service.Connect()}");

var logInResult = await service.Login(args[2], args[3]);
var account = logInResult.Account;
Console.WriteLine($"Login: {logInResult.LoginState}, {account.UserName} <{account.Emailaddress}>, balance {account.BalanceFormatted}");
// Any state other than LoggedIn ends the run with exit code 1, after the account line above has
// printed whatever Account holds.
if (logInResult.LoginState != LogInState.LoggedIn)
{
    return 1;
}

Console.WriteLine($"Language table ({account.Language}):");
foreach (var item in (await service.GetLanguageTable(account.Language)).LanguageItems)
{
    Console.WriteLine($"  {item.Name} = {item.Value}");
}

var capabilities = await service.GetPrintCapabilities(account.Language);
// Each capability group is paired with a label, so one loop prints all five groups in the same
// format.
foreach (var (name, items) in new[] { ("Duplex", capabilities.Duplex), ("Color", capabilities.Color), ("Paper size", capabilities.PaperSize),
    ("Orientation", capabilities.PageOrientation), ("Stapling", capabilities.Stapling) })
{
    Console.WriteLine($"{name}: {string.Join(", ", items.Select(i => $"{i.Text} ({i.Value})"))}");
}

// Colour, duplex and stapling come from the account's saved printing preferences; the other
// settings are fixed.
var printTicket = new PrintTicket
{
    Copies = 1,
    Color = account.MpPrintingPreferences.ColorPreference,
    Duplex = account.MpPrintingPreferences.DuplexPreference,
    PageMediaSize = PageMediaSizePreference.ISOA4,
    PageMediaType = PageMediaTypePreference.Plain,
    PageOrientation = PageOrientationPreference.Portrait,
    PagesPerSheet = PagesPerSheetPreference.One,
    Stapling = account.MpPrintingPreferences.StaplePreference
};
// The whole file is read into memory and sent as one Base64 string under its bare file name,
// together with the LogInResult from Login.
var upload = await service.UploadFileAndPrintTicket(logInResult, Convert.ToBase64String(File.ReadAllBytes(args[4])), Path.GetFileName(args[4]), printTicket);
Console.WriteLine($"Upload of {Path.GetFileName(args[4])}: {upload.UploadFileState}");
// The exit code is 0 only when the upload state is Succeeded.
return upload.UploadFileState == UploadFileState.Succeeded ? 0 : 1;
