// Stand-in for the AppService SOAP web service, which can't be had here. It answers the calls of
// lanviNix.Webservice.AppService from the plain data file beside it (data.json), held in memory:
// what calls change lasts until it stops. Accepted documents are written into the spool folder.
// Start: dotnet run --project stubs/AppServiceHost -- --urls http://127.0.0.1:5080
// Its AppKey (appsettings.json, or --AppKey on the command line) must be the client's AppKey.
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.Linq;
using AppServiceHost;
using lanviNix.Webservice.Classes;
using lanviNix.Webservice.Tools;

StandIn.Build(args).Run();

namespace AppServiceHost
{
    public static class StandIn
    {
        /// <summary>
        /// The web application, ready to start: POST on the service's .svc path runs the
        /// operation that the Body's first element names.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            var config = builder.Configuration;
            var root = builder.Environment.ContentRootPath;
            var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(root, config["DataFile"] ?? "data.json")),
                new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } })!;
            var spoolFolder = Directory.CreateDirectory(Path.Combine(root, config["SpoolFolder"] ?? "spool")).FullName;
            var service = new Service(data, config["AppKey"] ?? "", spoolFolder);

            var app = builder.Build();
            app.MapPost("/{folder}/AppService.svc", async (HttpContext context) =>
            {
                XElement body;
                var status = 200;
                try
                {
                    var envelope = await XElement.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted);
                    var request = envelope.Element(XNS.soap + "Body")!.Elements().First().WithoutNameSpaces();
                    lock (service)
                    {
                        body = service.Answer(request);
                    }
                    foreach (var x in body.DescendantsAndSelf())
                    {
                        x.Name = XNS.tempuri + x.Name.LocalName;
                    }
                }
                catch (Exception ex)
                {
                    status = 500;
                    body = new XElement(XNS.soap + "Fault", new XElement("faultcode", "s:Client"), new XElement("faultstring", ex.Message));
                }
                var reply = new XElement(XNS.soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", XNS.soap.NamespaceName),
                    new XElement(XNS.soap + "Body", body));
                return Results.Content(reply.ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8", statusCode: status);
            });
            app.Logger.LogInformation("Spooling accepted documents into {Folder}", spoolFolder);
            return app;
        }
    }

    public class Data
    {
        public List<StoredAccount> Accounts { get; set; } = new();
        public Account KioskAccount { get; set; } = new();
        public Dictionary<string, LanguageData> Languages { get; set; } = new();
        public PrintCapabilities PrintCapabilities { get; set; } = new();
        public Dictionary<string, Voucher> Vouchers { get; set; } = new();
    }

    public class StoredAccount
    {
        public string Password { get; set; } = "";
        public Account Account { get; set; } = new();
    }

    public class LanguageData
    {
        public string ConditionsUri { get; set; } = "";
        public string SupportUri { get; set; } = "";
        public Dictionary<string, string> Texts { get; set; } = new();
    }

    public class Voucher
    {
        public double Amount { get; set; }
        public bool Used { get; set; }
    }

    /// <summary>
    /// The parts of one chunked upload, by part number, until UploadPrintData spools them.
    /// </summary>
    class Upload
    {
        public SortedDictionary<int, string> Parts { get; } = new();
        public bool Complete { get; set; }
        public bool Spooled { get; set; }
    }

    class Service(Data data, string appKey, string spoolFolder)
    {
        readonly Dictionary<string, Upload> uploads = new();
        readonly Dictionary<string, string> pincodes = new();

        /// <summary>
        /// Runs one operation and gives its {operation}Response element. Encrypted request fields
        /// are read with the request's CheckCode; the reply's are encrypted with a fresh vector,
        /// sent as the reply's CheckCode.
        /// </summary>
        public XElement Answer(XElement request)
        {
            var operation = request.Name.LocalName;
            var crypto = new CryptoHelper(appKey);
            var checkCode = request.GetString("CheckCode");
            string Read(XElement x, string name) => crypto.Decrypt(x.GetString(name), checkCode);
            var xAccount = request.GetElement("LogInResult").GetElement("Account");
            var accountId = Read(xAccount, "AccountId");
            var stored = data.Accounts.FirstOrDefault(a => a.Account.AccountId == accountId);
            var language = data.Languages.GetValueOrDefault(request.GetString("LanguageOptions")) ?? new LanguageData();

            object result = operation switch
            {
                "Connect" => new XElement("ConnectResult", true),
                "Login" => Login(Read(request, "Username"), Read(request, "Password")),
                "ReadAccount" => stored == null ? LogInReply(LogInState.AccountNotExist, null) : LogInReply(LogInState.LoggedIn, stored.Account),
                "UpdateAccount" => new XElement("UpdateAccountResult", stored == null ? UpdateAccountState.InvalidLogInResultValidation : Update(stored.Account, xAccount, Read)),
                "ChangePassword" => new XElement("ChangePasswordResult", ChangePassword(stored, Read(request, "CurrentPassword"), Read(request, "NewPassword"))),
                "GetLanguageTable" => new XElement("LanguageItems", language.Texts.Select(t => new XElement("LanguageItem", new XElement("Name", t.Key), new XElement("Value", t.Value)))),
                "GetConditionsUri" => new XElement("Uri", language.ConditionsUri),
                "GetSupportUri" => new XElement("Uri", language.SupportUri),
                "GetPrintCapabilities" => new XElement("PrintCapabilities", typeof(PrintCapabilities).GetProperties().Select(p => new XElement(p.Name,
                    ((PrintCapabilitiesItem[])p.GetValue(data.PrintCapabilities)!).Select(i => new XElement("PrintCapabilitiesItem", new XElement("Text", i.Text), new XElement("Value", i.Value)))))),
                "UploadFileAndPrintTicket" => new XElement("UploadFileResult", new XElement("UploadFileState", UploadFile(stored, request, Read(request, "Filename"), out _))),
                "DelegatedUploadFileAndPrintTicket" => DelegatedUploadFile(stored, request, Read(request, "Filename")),
                "UploadLargeFileInChunks" => new XElement("UploadFileResult", new XElement("UploadFileState", UploadChunk(request))),
                "UploadPrintData" => new XElement("UploadFileResult", new XElement("UploadFileState", UploadPrintData(request, Read(request, "Filename")))),
                "GetUploadPrintDataResult" => new XElement("UploadFileResult", new XElement("UploadFileState", uploads.GetValueOrDefault(request.GetString("CorrolationId")) switch
                {
                    null => UploadFileState.Failed,
                    { Spooled: true } => UploadFileState.Succeeded,
                    _ => UploadFileState.InProgress
                })),
                "VoucherToCash" => VoucherToCash(stored, Read(request, "VoucherCode")),
                "GetKioskAccount" => new XElement("KioskAccountResult", Write("Account", data.KioskAccount), new XElement("CheckCode", crypto.vector)),
                _ => throw new InvalidOperationException($"The operation {operation} is not known.")
            };
            return new XElement(operation + "Response", result);

            XElement[] LogInReply(LogInState state, Account? account) =>
            [
                new XElement("LogInResult", account == null ? null : Write("Account", account), new XElement("LdapAuthenticated", false), new XElement("LoginState", state)),
                new XElement("CheckCode", crypto.vector)
            ];

            XElement[] Login(string userName, string password)
            {
                var found = data.Accounts.FirstOrDefault(a => a.Account.UserName == userName);
                var state = userName == "" ? LogInState.UserNameIsEmpty
                    : password == "" ? LogInState.PasswordIsEmpty
                    : found == null ? LogInState.AccountNotExist
                    : found.Password != password ? LogInState.InvalidPassword
                    : LogInState.LoggedIn;
                return LogInReply(state, state == LogInState.LoggedIn ? found!.Account : null);
            }

            // Every string of the account is encrypted but BalanceFormatted, which is sent plain.
            XElement Write(string name, object item) => new XElement(name, item.GetType().GetProperties().Select(p => p.GetValue(item) switch
            {
                string text when p.Name != nameof(Account.BalanceFormatted) => new XElement(p.Name, crypto.Encrypt(text)),
                Alias[] aliases => new XElement(p.Name, aliases.Select(a => Write("Alias", a))),
                PrintingPreferences preferences => Write(p.Name, preferences),
                var value => new XElement(p.Name, value)
            }));

            XElement DelegatedUploadFile(StoredAccount? account, XElement request, string fileName)
            {
                var state = UploadFile(account, request, fileName, out var path);
                var pincode = "";
                if (state == UploadFileState.Succeeded)
                {
                    do
                    {
                        pincode = RandomNumberGenerator.GetInt32(1000000).ToString("D6");
                    }
                    while (pincodes.ContainsKey(pincode));
                    pincodes[pincode] = path;
                }
                return new XElement("DelegatedUploadFileResult", new XElement("Pincode", pincode), new XElement("UploadFileState", state));
            }

            XElement VoucherToCash(StoredAccount? account, string code)
            {
                if (account == null || !data.Vouchers.TryGetValue(code, out var voucher) || voucher.Used)
                {
                    return new XElement("VoucherToCashResult", new XElement("Amount", 0.0), new XElement("Succeeded", false));
                }
                voucher.Used = true;
                account.Account.Balance += voucher.Amount;
                account.Account.BalanceFormatted = account.Account.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                return new XElement("VoucherToCashResult", new XElement("Amount", voucher.Amount), new XElement("Succeeded", true));
            }
        }

        /// <summary>
        /// The account takes the sent language, printing preferences and aliases; an alias marked
        /// Delete is dropped.
        /// </summary>
        static UpdateAccountState Update(Account account, XElement xAccount, Func<XElement, string, string> read)
        {
            account.Language = Enum.Parse<LanguageOptions>(xAccount.GetString("Language"));
            var xPreferences = xAccount.GetElement("MpPrintingPreferences");
            foreach (var p in typeof(PrintingPreferences).GetProperties())
            {
                if (xPreferences.Element(p.Name) is { } x)
                {
                    p.SetValue(account.MpPrintingPreferences, p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, x.Value) : bool.Parse(x.Value));
                }
            }
            account.Aliasses = xAccount.GetElement("Aliasses").Elements().Where(a => !a.GetBoolean("Delete"))
                .Select(a => new Alias { EmailAlias = read(a, "EmailAlias"), Activated = a.GetBoolean("Activated") }).ToArray();
            return UpdateAccountState.Succeeded;
        }

        static ChangePasswordState ChangePassword(StoredAccount? account, string currentPassword, string newPassword)
        {
            if (account == null)
            {
                return ChangePasswordState.InvalidLogInResultValidation;
            }
            if (newPassword == "")
            {
                return ChangePasswordState.PasswordIsEmpty;
            }
            if (account.Password != currentPassword)
            {
                return ChangePasswordState.InvalidCurrentPassword;
            }
            account.Password = newPassword;
            return ChangePasswordState.Succeeded;
        }

        UploadFileState UploadFile(StoredAccount? account, XElement request, string fileName, out string path)
        {
            path = "";
            var content = request.GetString("Content");
            if (content == "")
            {
                return UploadFileState.ContentIsEmpty;
            }
            if (fileName == "")
            {
                return UploadFileState.FileNameIsEmpty;
            }
            if (account == null)
            {
                return UploadFileState.InvalidLogInResultValidation;
            }
            path = Spool(fileName, Convert.FromBase64String(content), request.GetElement("PrintTicket"));
            return UploadFileState.Succeeded;
        }

        UploadFileState UploadChunk(XElement request)
        {
            var content = request.GetString("Content");
            if (content == "")
            {
                return UploadFileState.ContentIsEmpty;
            }
            var id = request.GetString("CorrolationId");
            var upload = uploads.GetValueOrDefault(id) ?? (uploads[id] = new Upload());
            upload.Parts[request.GetInt("Part")] = content;
            upload.Complete |= request.GetBoolean("IsLastPart");
            return UploadFileState.Succeeded;
        }

        /// <summary>
        /// Each part is Base64 on its own; their bytes are joined in part order.
        /// </summary>
        UploadFileState UploadPrintData(XElement request, string fileName)
        {
            var upload = uploads.GetValueOrDefault(request.GetString("CorrolationId"));
            if (upload == null || !upload.Complete || upload.Spooled)
            {
                return UploadFileState.Failed;
            }
            Spool(fileName, upload.Parts.Values.SelectMany(Convert.FromBase64String).ToArray(), request.GetElement("PrintTicket"));
            upload.Spooled = true;
            return UploadFileState.Succeeded;
        }

        /// <summary>
        /// Writes the document under its own file name, and its print ticket beside it.
        /// </summary>
        string Spool(string fileName, byte[] content, XElement printTicket)
        {
            var path = Path.Combine(spoolFolder, Path.GetFileName(fileName));
            File.WriteAllBytes(path, content);
            File.WriteAllText(path + ".ticket.xml", printTicket.ToString());
            return path;
        }
    }
}
