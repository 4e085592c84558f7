/*
 * Calls a remote SOAP service and turns each XML reply into result objects. It covers login,
 * reading and updating an account, password changes, print-data uploads, vouchers, language
 * tables, condition and support links, print capabilities and kiosk accounts. Every public call
 * builds a "parameters" element and hands it, with the fixed service path and interface name, to
 * the single client this instance holds, then reads named elements from the returned document.
 * Calls that carry personal data create a CryptoHelper from AppKey, send its vector as CheckCode
 * and encrypt sensitive values; account data in replies is decrypted with the CheckCode the server
 * sends back. Settings reach the client only through the property setters, so they must be
 * assigned before the first call.
 */
using System.Xml.Linq;
using lanviNix.Webservice.Classes;
using lanviNix.Webservice.Tools;
using System.Net;
using System.Threading.Tasks;

namespace lanviNix.Webservice;

#region Appservice webservice
/// <summary>
/// This class is a wrapper around a LanviNixWebService of its own, so each AppService instance
/// keeps its own connection settings.
/// </summary>
public class AppService
{
    /// <summary>
    /// The interface name and service path go unchanged into every CallSoapMethod call; only the
    /// operation name differs between methods.
    /// </summary>
    const string Interface = "IAppService";
    const string ServiceUrl = "/RicohlanviNixWebservices/AppService.svc";
    /// <summary>
    /// Each AppService instance writes its settings and its logger into its own client.
    /// </summary>
    LanviNixWebService ws = new LanviNixWebService();
    /// <summary>
    /// Each setter stores the value locally and also passes it to the client, so the getter
    /// returns what was last set through this instance.
    /// </summary>
    public string BaseUrl
    {
        get => _baseUrl;
        set { _baseUrl = value; ws.BaseUrl = value; }
    }

    public string UserName
    {
        get => _userName;
        set { _userName = value; ws.UserName = value; }
    }

    public string Token
    {
        get => _token;
        set { _token = value; ws.Token = value; }
    }

    public string Version
    {
        get => _version;
        set { _version = value; ws.Version = value; }
    }

    public string AppKey
    {
        get => _appKey;
        set { _appKey = value; ws.AppKey = value; }
    }

    public string AppId
    {
        get => _appId;
        set { _appId = value; ws.AppId = value; }
    }

    public string Application
    {
        get => _application;
        set { _application = value; ws.Application = value; }
    }

    public string DeviceID
    {
        get => _deviceID;
        set { _deviceID = value; ws.DeviceID = value; }
    }

    public int Timeout
    {
        get => _timeout;
        set { _timeout = value; ws.Timeout = value; }
    }
    public string Language
    {
        get => _language;
        set { _language = value; ws.Language = value; }
    }
    public string AppProxyToken
    {
        get => _appProxyToken;
        set { _appProxyToken = value; ws.AppProxyToken = value; }
    }
    public IWebProxy Proxy
    {
        get => _proxy;
        set
        {
            _proxy = value;
            ws.Proxy = value;
        }
    }


    /// <summary>
    /// These initial values live only in this class and are never pushed to the client, so the
    /// client keeps its own defaults for a setting until that property is assigned; _timeout starts
    /// at 0 and _proxy at null.
    /// </summary>
    string _baseUrl = "";
    string _userName = "";
    string _token = "";
    string _version = "";
    string _appKey = "";
    string _appId = "";
    string _application = "";
    string _deviceID = "";
    int _timeout;
    string _language = "";
    string _appProxyToken = "";
    IWebProxy _proxy;

    /// <summary>
    /// The logger goes onto this instance's client and is used for its calls.
    /// </summary>
    public AppService(Microsoft.Extensions.Logging.ILogger logger)
    {
        // Only the logger is handed over at construction; every other setting reaches the client
        // later through the property setters.
        ws.WsLogger = logger;
    }

    /// <summary>
    /// Serializes a LogInResult into the XML the service takes as a parameter. The alias addresses,
    /// account id, domain, e-mail address and user name are encrypted with the given helper.
    /// Callers pass the same helper whose vector they send as CheckCode, so all encrypted values in
    /// one request share that vector. Throws if Account, its Aliasses or its MpPrintingPreferences
    /// is null, because each is dereferenced without a check.
    /// </summary>
    XElement CreateLogInResult(LogInResult logInResult, CryptoHelper cryptoHelper)
    {
        // Each alias becomes one Alias child in array order; an empty Aliasses array still
        // produces an empty Aliasses element.
        var aliases = new XElement(XNS.ewo + "Aliasses");
        foreach (var a in logInResult.Account.Aliasses)
        {
            var xAlias = new XElement(XNS.ewo + "Alias");
            xAlias.Add(new XElement(XNS.ewo + "Activated", a.Activated));
            xAlias.Add(new XElement(XNS.ewo + "Delete", a.Delete));
            xAlias.Add(new XElement(XNS.ewo + "EmailAlias", cryptoHelper.Encrypt(a.EmailAlias)));
            aliases.Add(xAlias);
        }

        var xPrintingPreferences = new XElement(XNS.ewo + "MpPrintingPreferences");
        // Booleans here are written as ToString().ToLower(), turning "True" into "true". The bools
        // passed directly elsewhere (Activated, Delete, Administrator, LdapAuthenticated) are
        // already written in lowercase by LINQ to XML.
        xPrintingPreferences.Add(new XElement(XNS.ewo + "ChangingColorEnabled",
            logInResult.Account.MpPrintingPreferences.ChangingColorEnabled.ToString().ToLower()));
        xPrintingPreferences.Add(new XElement(XNS.ewo + "ChangingDuplexEnabled",
            logInResult.Account.MpPrintingPreferences.ChangingDuplexEnabled.ToString().ToLower()));
        xPrintingPreferences.Add(new XElement(XNS.ewo + "ChangingPagePerSheetEnabled",
            logInResult.Account.MpPrintingPreferences.ChangingPagePerSheetEnabled.ToString().ToLower()));
        xPrintingPreferences.Add(new XElement(XNS.ewo + "ChangingStapleEnabled",
            logInResult.Account.MpPrintingPreferences.ChangingStapleEnabled.ToString().ToLower()));
        // Preference enums are written by member name, the same names MapAccount later parses back
        // with Enum.Parse.
        xPrintingPreferences.Add(new XElement(XNS.ewo + "ColorPreference",
            logInResult.Account.MpPrintingPreferences.ColorPreference.ToString()));
        xPrintingPreferences.Add(new XElement(XNS.ewo + "DuplexPreference",
            logInResult.Account.MpPrintingPreferences.DuplexPreference.ToString()));
        xPrintingPreferences.Add(new XElement(XNS.ewo + "PagePerSheetPreference",
            logInResult.Account.MpPrintingPreferences.PagePerSheetPreference.ToString()));
        xPrintingPreferences.Add(new XElement(XNS.ewo + "StaplePreference",
            logInResult.Account.MpPrintingPreferences.StaplePreference.ToString()));

        var xAccount = new XElement(XNS.ewo + "Account");
        // AccountId, Domain, Emailaddress and UserName are encrypted; Id, Balance,
        // BalanceFormatted, the flags and the preferences go out as plain text.
        xAccount.Add(new XElement(XNS.ewo + "AccountId", cryptoHelper.Encrypt(logInResult.Account.AccountId)));
        xAccount.Add(new XElement(XNS.ewo + "Administrator", logInResult.Account.Administrator));
        xAccount.Add(aliases);
        xAccount.Add(new XElement(XNS.ewo + "Balance", logInResult.Account.Balance));
        xAccount.Add(new XElement(XNS.ewo + "BalanceFormatted", logInResult.Account.BalanceFormatted));
        xAccount.Add(new XElement(XNS.ewo + "ChargeFlag", logInResult.Account.ChargeFlag.ToString()));
        xAccount.Add(new XElement(XNS.ewo + "ClientType", logInResult.Account.ClientType.ToString()));
        xAccount.Add(new XElement(XNS.ewo + "Domain", cryptoHelper.Encrypt(logInResult.Account.Domain)));
        xAccount.Add(new XElement(XNS.ewo + "Emailaddress", cryptoHelper.Encrypt(logInResult.Account.Emailaddress)));
        xAccount.Add(new XElement(XNS.ewo + "Id", logInResult.Account.Id));
        xAccount.Add(new XElement(XNS.ewo + "IsActivated", logInResult.Account.IsActivated.ToString().ToLower()));
        xAccount.Add(new XElement(XNS.ewo + "Language", logInResult.Account.Language.ToString()));
        xAccount.Add(xPrintingPreferences);
        // These four fields are always sent as empty elements, whatever the account object holds.
        xAccount.Add(new XElement(XNS.ewo + "PersonallanviNixId", ""));
        xAccount.Add(new XElement(XNS.ewo + "PersonalPrinterName", ""));
        xAccount.Add(new XElement(XNS.ewo + "PrimaryPin", ""));
        xAccount.Add(new XElement(XNS.ewo + "SecondaryPin", ""));
        xAccount.Add(new XElement(XNS.ewo + "UserName", cryptoHelper.Encrypt(logInResult.Account.UserName)));



        // The root element has no namespace while its children are in the ewo namespace; the
        // xmlns:ewo attribute declares the prefix so the children serialize as ewo elements under
        // this root.
        var xLogInResult = new XElement("LogInResult", new XAttribute(XNamespace.Xmlns + "ewo", XNS.ewo.NamespaceName));
        xLogInResult.Add(xAccount);
        xLogInResult.Add(new XElement(XNS.ewo + "LdapAuthenticated", logInResult.LdapAuthenticated));
        xLogInResult.Add(new XElement(XNS.ewo + "LoginState", logInResult.LoginState.ToString()));
        return xLogInResult;
    }

    /// <summary>
    /// Writes each print-ticket property as plain text in the ewo namespace, with no encryption,
    /// letting LINQ to XML convert each value from its type. Unlike CreateLogInResult, the root
    /// carries no xmlns:ewo attribute.
    /// </summary>
    XElement CreatePrintTicket(PrintTicket printTicket)
    {
        var xPrintTicket = new XElement("PrintTicket");
        xPrintTicket.Add(new XElement(XNS.ewo + "Color", printTicket.Color));
        xPrintTicket.Add(new XElement(XNS.ewo + "Copies", printTicket.Copies));
        xPrintTicket.Add(new XElement(XNS.ewo + "Duplex", printTicket.Duplex));
        xPrintTicket.Add(new XElement(XNS.ewo + "FitToPage", printTicket.FitToPage));
        xPrintTicket.Add(new XElement(XNS.ewo + "PageMediaSize", printTicket.PageMediaSize));
        xPrintTicket.Add(new XElement(XNS.ewo + "PageMediaType", printTicket.PageMediaType));
        xPrintTicket.Add(new XElement(XNS.ewo + "PageOrientation", printTicket.PageOrientation));
        xPrintTicket.Add(new XElement(XNS.ewo + "PagesPerSheet", printTicket.PagesPerSheet));
        xPrintTicket.Add(new XElement(XNS.ewo + "PrintRange", printTicket.PrintRange));
        xPrintTicket.Add(new XElement(XNS.ewo + "Stapling", printTicket.Stapling));
        return xPrintTicket;
    }

    /// <summary>
    /// Builds a ListItem from each child of root, reading the Text, Value and Enabled children by
    /// unqualified name. A missing Text or Value becomes "" and a missing Enabled becomes false. An
    /// Enabled text that bool.Parse rejects, such as "yes", throws inside the try and that child is
    /// skipped silently, so the array can be shorter than the list of children.
    /// </summary>
    private static ListItem[] MapToListItems(XElement root)
    {
        var list = new List<ListItem>();
        foreach (var item in root.Elements())
        {
            try
            {
                var text = item.Element("Text")?.Value;
                var value = item.Element("Value")?.Value;
                var enabled = bool.Parse(item.Element("Enabled")?.Value ?? "false");

                var listItem = new ListItem { Enabled = enabled, Text = text ?? "", Value = value ?? "" };
                list.Add(listItem);
            }
            catch (Exception)
            {
            }
        }
        return list.ToArray();
    }

    #region Change password
    /// <summary>
    /// Changes the password and returns the resulting state
    /// </summary>
    public async Task<ChangePasswordResult> ChangePassword(LogInResult logInResult, string currentPassword, string newPassword)
    {
        // One helper encrypts both passwords and the account fields, and its vector is sent as
        // CheckCode, so every encrypted value in this request uses that vector.
        var cryptoHelper = new CryptoHelper(AppKey);
        var currentPass = cryptoHelper.Encrypt(currentPassword);
        var newPass = cryptoHelper.Encrypt(newPassword);

        var xParams = new XElement("parameters");
        xParams.Add(new XElement("CheckCode", cryptoHelper.vector));
        xParams.Add(new XElement("CurrentPassword", currentPass));
        xParams.Add(CreateLogInResult(logInResult, cryptoHelper));
        xParams.Add(new XElement("NewPassword", newPass));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "ChangePassword", xParams);


        // A missing ChangePasswordResult element gives NotSucceeded instead of an exception; a
        // present one must name a ChangePasswordState member, or Enum.Parse throws.
        if (xDoc.TryGetValue("ChangePasswordResult", out string? result))
        {
            return new ChangePasswordResult { ChangePasswordState = (ChangePasswordState)Enum.Parse(typeof(ChangePasswordState), result) };
        }
        else
            return new ChangePasswordResult { ChangePasswordState = ChangePasswordState.NotSucceeded };


    }


    #endregion Change password

    #region Connection

    /// <summary>
    /// Reports whether the service answers, as a bool. Any exception during the call or the parse,
    /// and a missing ConnectResult, give false. bool.Parse accepts "true" or "True" regardless of
    /// case; any other text throws FormatException, which the catch turns into false.
    /// </summary>
    public async Task<bool> Connect()
    {
        try
        {
            // Connect sends an empty parameters element and no CheckCode, so it does not depend on
            // AppKey.
            var xParams = new XElement("parameters");
            var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "Connect", xParams);

            if (xDoc.TryGetValue("ConnectResult", out string? result))
                return bool.Parse(result ?? "false");
            else
                return false;
        }
        catch (Exception)
        {
            return false;
        }
    }

    #endregion Connection

    #region Transfer functions

    /// <summary>
    /// Sends the language as its enum name and returns the text of the Uri element, or "" when the
    /// reply has none.
    /// </summary>
    public async Task<string> GetConditionsUri(LanguageOptions languageOption)
    {
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("LanguageOptions", languageOption.ToString()));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "GetConditionsUri", xParams);
        return xDoc.GetString("Uri", "");
    }

    /// <summary>
    /// Collects every LanguageItem under every LanguageItems element into a list, then copies that
    /// list into a LanguageItem array of the same length. Enabled is set on the intermediate items
    /// but is not carried into the result.
    /// </summary>
    public async Task<LanguageTable> GetLanguageTable(LanguageOptions languageOption)
    {
        var languageTable = new LanguageTable();
        var LanguagesItemList = new List<ListItem>();
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("LanguageOptions", languageOption.ToString()));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "GetLanguageTable", xParams);

        // Descendants searches the whole reply, so items are found at any depth. The reply's Name
        // and Value are stored swapped in ListItem.Value and ListItem.Text.
        foreach (var xTable in xDoc.Descendants("LanguageItems"))
        {
            foreach (var x in xTable.Descendants("LanguageItem"))
            {
                var item = new ListItem { Value = x.GetString("Name", ""), Text = x.GetString("Value", ""), Enabled=true };
                LanguagesItemList.Add(item);
            }
        }
        // The array is sized from the list count, so a reply without items gives an empty array
        // rather than null.
        languageTable.LanguageItems = new LanguageItem[LanguagesItemList.Count];
        for (var i = 0; i < LanguagesItemList.Count; i++)
        {
            // The copy maps ListItem.Value (the response's Name) back to LanguageItem.Name and
            // ListItem.Text (the response's Value) to LanguageItem.Value. The item count and order
            // match the response.
            languageTable.LanguageItems[i] = new LanguageItem
            {
                Value = LanguagesItemList[i].Text,
                Name = LanguagesItemList[i].Value
            };
        }

        return languageTable;
    }

    /// <summary>
    /// Sends the same GetLanguageTable request but returns a Name-to-Value map. Dictionary.Add
    /// throws on a repeated Name and the catch drops that item, so the first occurrence wins. For
    /// example, ("Ok","OK") followed by ("Ok","Okay") leaves "Ok" mapped to "OK". A missing Name
    /// becomes the key "", so at most one nameless item is kept.
    /// </summary>
    public async Task<Dictionary<string, string>> GetLanguageTableAsDictionary(LanguageOptions languageOption)
    {
        var languageTable = new Dictionary<string, string>();
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("LanguageOptions", languageOption.ToString()));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "GetLanguageTable", xParams);

        foreach (var xTable in xDoc.Descendants("LanguageItems"))
        {
            foreach (var x in xTable.Descendants("LanguageItem"))
            {
                try
                {
                    var name = x.GetString("Name", "");
                    var value = x.GetString("Value", "");
                    languageTable.Add(name, value);
                }
                catch (Exception)
                {
                }
            }
        }
        return languageTable;
    }


    /// <summary>
    /// Works like GetConditionsUri but calls GetSupportUri; returns "" when the reply has no Uri
    /// element.
    /// </summary>
    public async Task<string> GetSupportUri(LanguageOptions languageOption)
    {
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("LanguageOptions", languageOption.ToString()));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "GetSupportUri", xParams);
        return xDoc.GetString("Uri", "");
    }

    #endregion Transfer functions

    #region Login
    /// <summary>
    /// Encrypts username and password with a new helper, sends its vector as CheckCode, then reads
    /// LoginState and LdapAuthenticated from the LogInResult element. LoginState must be a valid
    /// LogInState name or Enum.Parse throws. Nothing here is wrapped in a try, so network and parse
    /// errors reach the caller.
    /// </summary>
    public async Task<LogInResult> Login(string username, string password)
    {
        var cryptoHelper = new CryptoHelper(AppKey);
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("CheckCode", cryptoHelper.vector));
        xParams.Add(new XElement("Password", cryptoHelper.Encrypt(password)));
        xParams.Add(new XElement("Username", cryptoHelper.Encrypt(username)));

        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "Login", xParams);
        var xResult = xDoc.GetElement("LogInResult");
        // Account fields are decrypted with the CheckCode read from the reply, not with the vector
        // that was sent.
        var checkCode = xDoc.GetString("CheckCode");

        var loginResult = new LogInResult
        {
            LoginState = (LogInState)Enum.Parse(typeof(LogInState), xResult.GetString("LoginState")),
            LdapAuthenticated = xResult.GetBoolean("LdapAuthenticated","false")
        };
        // Account data is mapped only for LoggedIn and AgreementAcceptanceRequired. For any other
        // state the result keeps whatever Account a new LogInResult was created with.
        if (loginResult.LoginState == LogInState.LoggedIn || loginResult.LoginState == LogInState.AgreementAcceptanceRequired)
        {
            loginResult = MapAccount(cryptoHelper, xResult, checkCode, loginResult);
        }

        return loginResult;
    }

    /// <summary>
    /// This fills loginResult.Account in place and returns the same object. Every encrypted field
    /// is decrypted with the CheckCode from the response. Each Enum.Parse throws if its element is
    /// missing or holds an unknown name.
    /// </summary>
    private static LogInResult MapAccount(CryptoHelper cryptoHelper, XElement result, string? checkCode, LogInResult loginResult)
    {
        var xAccount = result.GetElement("Account");
        var xPrintingPreferences = xAccount.GetElement("MpPrintingPreferences");

        loginResult.Account.AccountId = cryptoHelper.Decrypt(xAccount.GetString("AccountId"), checkCode);
        loginResult.Account.Administrator = xAccount.GetBoolean("Administrator","false");
        loginResult.Account.Balance = xAccount.GetDouble("Balance", 0.0);
        loginResult.Account.BalanceFormatted = xAccount.GetString("BalanceFormatted");
        loginResult.Account.ChargeFlag = (ChargeFlag)Enum.Parse(typeof(ChargeFlag), xAccount.GetString("ChargeFlag", "true"));
        loginResult.Account.ClientType = (ClientType)Enum.Parse(typeof(ClientType), xAccount.GetString("ClientType"));
        loginResult.Account.Domain = cryptoHelper.Decrypt(xAccount.GetString("Domain"), checkCode);
        loginResult.Account.Emailaddress = cryptoHelper.Decrypt(xAccount.GetString("Emailaddress"), checkCode);
        loginResult.Account.Id = xAccount.GetInt("Id", 0);
        loginResult.Account.IsActivated = xAccount.GetBoolean("IsActivated","false");
        loginResult.Account.Language = (LanguageOptions)Enum.Parse(typeof(LanguageOptions), xAccount.GetString("Language"));
        loginResult.Account.UserName = cryptoHelper.Decrypt(xAccount.GetString("UserName"), checkCode);
        loginResult.Account.MpPrintingPreferences.ChangingColorEnabled = xPrintingPreferences.GetBoolean("ChangingColorEnabled","false");
        loginResult.Account.MpPrintingPreferences.ChangingDuplexEnabled = xPrintingPreferences.GetBoolean("ChangingDuplexEnabled","false");
        loginResult.Account.MpPrintingPreferences.ChangingPagePerSheetEnabled = xPrintingPreferences.GetBoolean("ChangingPagePerSheetEnabled","false");
        loginResult.Account.MpPrintingPreferences.ChangingStapleEnabled = xPrintingPreferences.GetBoolean("ChangingStapleEnabled","false");
        loginResult.Account.MpPrintingPreferences.ColorPreference = (ColorPreference)Enum.Parse(typeof(ColorPreference), xPrintingPreferences.GetString("ColorPreference"));
        loginResult.Account.MpPrintingPreferences.DuplexPreference = (DuplexPreference)Enum.Parse(typeof(DuplexPreference), xPrintingPreferences.GetString("DuplexPreference"));
        loginResult.Account.MpPrintingPreferences.PagePerSheetPreference = (PagesPerSheetPreference)Enum.Parse(typeof(PagesPerSheetPreference), xPrintingPreferences.GetString("PagePerSheetPreference"));
        loginResult.Account.MpPrintingPreferences.StaplePreference = (StaplePreference)Enum.Parse(typeof(StaplePreference), xPrintingPreferences.GetString("StaplePreference"));
        loginResult.Account.PersonallanviNixId = cryptoHelper.Decrypt(xAccount.GetString("PersonallanviNixId"), checkCode);
        loginResult.Account.PersonalPrinterName = cryptoHelper.Decrypt(xAccount.GetString("PersonalPrinterName"), checkCode);
        loginResult.Account.PrimaryPin = cryptoHelper.Decrypt(xAccount.GetString("PrimaryPin"), checkCode);
        loginResult.Account.SecondaryPin = cryptoHelper.Decrypt(xAccount.GetString("SecondaryPin"), checkCode);
        // Aliases are rebuilt in order from every child of the Aliasses element.
        var aliasses = new List<Alias>();
        foreach (var a in xAccount.GetElement("Aliasses").Elements())
        {
            aliasses.Add(new Alias
            {
                EmailAlias = cryptoHelper.Decrypt(a.GetString("EmailAlias"), checkCode),
                Activated = a.GetBoolean("Activated", "false"),
                Delete = a.GetBoolean("Delete", "false")
            });
        }
        // The Aliasses array is replaced rather than merged, so aliases the object held before the
        // call are not kept.
        loginResult.Account.Aliasses = aliasses.ToArray();
        return loginResult;
    }
    #endregion Login

    #region Read account
    /// <summary>
    /// Asks for the account with the given id by sending a minimal LogInResult: state LoggedIn and
    /// an Account holding only AccountId, with every other account field at its default. Those
    /// defaults must include non-null Aliasses and MpPrintingPreferences, because CreateLogInResult
    /// walks both.
    /// </summary>
    public async Task<LogInResult> ReadAccount(string accountId)
    {
        var loginResult = new LogInResult { LoginState = LogInState.LoggedIn, Account = new (){AccountId = accountId}};
        var cryptoHelper = new CryptoHelper(AppKey);
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("CheckCode", cryptoHelper.vector));
        xParams.Add(CreateLogInResult(loginResult, cryptoHelper));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "ReadAccount", xParams);
        var result = xDoc.GetElement("LogInResult");
        var checkCode = xDoc.GetString("CheckCode");
        // LoginState is not read from the reply, so the result always reports LoggedIn. The
        // account fields come from the reply through MapAccount, decrypted with the returned
        // CheckCode.
        loginResult.LdapAuthenticated = result.GetBoolean("LdapAuthenticated", "false");
        loginResult = MapAccount(cryptoHelper, result, checkCode, loginResult);

        return loginResult;
    }

    #endregion Read account

    #region Update account
    /// <summary>
    /// Sends the whole account, serialized and encrypted as in CreateLogInResult, and returns the
    /// UpdateAccountResult state. A missing result yields "", and Enum.Parse throws
    /// ArgumentException on an empty string, so the caller gets an exception instead of a state.
    /// </summary>
    public async Task<UpdateAccountState> UpdateAccount(LogInResult logInResult)
    {
        var cryptoHelper = new CryptoHelper(AppKey);
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("CheckCode", cryptoHelper.vector));
        xParams.Add(CreateLogInResult(logInResult, cryptoHelper));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "UpdateAccount", xParams);
        var result = xDoc.GetString("UpdateAccountResult", "");
        return (UpdateAccountState)Enum.Parse(typeof(UpdateAccountState), result);
    }

    #endregion

    #region Upload document
    /// <summary>
    /// Sends one chunk of an upload. This class keeps no upload state between calls: the
    /// correlation id, part number and last-part flag passed by the caller are all that link chunks
    /// together in the request.
    /// </summary>
    public async Task<UploadFileResult> UploadLargeFileInChunks(string content, string corrolationId, int part, bool isLastPart)
    {
        var cryptoHelper = new CryptoHelper(AppKey);
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("CheckCode", cryptoHelper.vector));
        // Content is sent as given, without encryption; only the file names in the other upload
        // calls are encrypted.
        xParams.Add(new XElement("Content", content));
        xParams.Add(new XElement("CorrolationId", corrolationId));
        xParams.Add(new XElement("Part", part));
        xParams.Add(new XElement("IsLastPart", isLastPart));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "UploadLargeFileInChunks", xParams);

        var xResult = xDoc.GetElement("UploadFileResult");
        // A reply without UploadFileResult gives Failed. If the element is present but lacks
        // UploadFileState, the default "Failed" is parsed; an unknown state name throws.
        if (xResult != null)
            return new UploadFileResult
            {
                UploadFileState = (UploadFileState)Enum.Parse(typeof(UploadFileState), xResult.GetString("UploadFileState", "Failed"))
            };
        else
            return new UploadFileResult { UploadFileState = UploadFileState.Failed };
    }

    /// <summary>
    /// No Content element is sent; the document is identified only by corrolationId. The file name
    /// is encrypted, the account and print ticket are serialized by the helpers above, and
    /// OriginType is written as its enum name.
    /// </summary>
    public async Task<UploadFileResult> UploadPrintData(LogInResult logInResult, string corrolationId, string fileName, PrintTicket printTicket, OriginType originType)
    {
        var cryptoHelper = new CryptoHelper(AppKey);
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("CheckCode", cryptoHelper.vector));
        xParams.Add(new XElement("CorrolationId", corrolationId));
        xParams.Add(new XElement("Filename", cryptoHelper.Encrypt(fileName)));
        xParams.Add(CreateLogInResult(logInResult, cryptoHelper));
        xParams.Add(new XElement("OriginType", originType));
        xParams.Add(CreatePrintTicket(printTicket));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "UploadPrintData", xParams);

        var xResult = xDoc.GetElement("UploadFileResult");
        if (xResult != null)
            return new UploadFileResult
            {
                UploadFileState = (UploadFileState)Enum.Parse(typeof(UploadFileState), xResult.GetString("UploadFileState", "Failed"))
            };
        else
            return new UploadFileResult { UploadFileState = UploadFileState.Failed };
    }

    /// <summary>
    /// Returns the upload state of the print data for the given correlation id
    /// </summary>
    public async Task<UploadFileResult> GetUploadPrintDataResult(string corrolationId)
    {
        // Sends only CheckCode and the correlation id; the reply is handled like
        // UploadPrintData's, giving Failed when UploadFileResult is missing.
        var cryptoHelper = new CryptoHelper(AppKey);
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("CheckCode", cryptoHelper.vector));
        xParams.Add(new XElement("CorrolationId", corrolationId));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "GetUploadPrintDataResult", xParams);

        var xResult = xDoc.GetElement("UploadFileResult");
        if (xResult != null)
            return new UploadFileResult
            {
                UploadFileState = (UploadFileState)Enum.Parse(typeof(UploadFileState), xResult.GetString("UploadFileState", "Failed"))
            };
        else
            return new UploadFileResult { UploadFileState = UploadFileState.Failed };

    }


    /// <summary>
    /// Sends the content, the encrypted file name, the serialized account and the print ticket in
    /// one request. The state falls back to the text "Failed" when UploadFileState is absent.
    /// </summary>
    public async Task<UploadFileResult> UploadFileAndPrintTicket(LogInResult logInResult, string content, string fileName, PrintTicket printTicket)
    {
        var cryptoHelper = new CryptoHelper(AppKey);
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("CheckCode", cryptoHelper.vector));
        xParams.Add(new XElement("Content", content));
        xParams.Add(new XElement("Filename", cryptoHelper.Encrypt(fileName)));
        xParams.Add(CreateLogInResult(logInResult, cryptoHelper));
        xParams.Add(CreatePrintTicket(printTicket));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "UploadFileAndPrintTicket", xParams);
        var xResult = xDoc.GetElement("UploadFileResult");

        return new UploadFileResult
        {
            UploadFileState = (UploadFileState)Enum.Parse(typeof(UploadFileState), xResult.GetString("UploadFileState", "Failed"))
        };
    }

    /// <summary>
    /// Sends the same request as UploadFileAndPrintTicket under another operation name. The reply
    /// also carries a Pincode, returned as plain text without decryption, or "" when absent.
    /// </summary>
    public async Task<DelegatedUploadFileResult> DelegatedUploadFileAndPrintTicket(LogInResult logInResult, string content, string fileName, PrintTicket printTicket)
    {
        var cryptoHelper = new CryptoHelper(AppKey);
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("CheckCode", cryptoHelper.vector));
        xParams.Add(new XElement("Content", content));
        xParams.Add(new XElement("Filename", cryptoHelper.Encrypt(fileName)));
        xParams.Add(CreateLogInResult(logInResult, cryptoHelper));
        xParams.Add(CreatePrintTicket(printTicket));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "DelegatedUploadFileAndPrintTicket", xParams);
        var xResult = xDoc.GetElement("DelegatedUploadFileResult");

        return new DelegatedUploadFileResult
        {
            UploadFileState = (UploadFileState)Enum.Parse(typeof(UploadFileState), xResult.GetString("UploadFileState", "Failed")),
            Pincode = xResult.GetString("Pincode", "")
        };
    }

    #endregion Upload document

    #region Voucher

    /// <summary>
    /// The voucher code is encrypted with the same vector as the account fields. Succeeded defaults
    /// to false and Amount to 0.0 when their elements are missing.
    /// </summary>
    public async Task<VoucherToCashResult> VoucherToCash(LogInResult logInResult, string voucherCode)
    {
        var cryptoHelper = new CryptoHelper(AppKey);
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("CheckCode", cryptoHelper.vector));
        xParams.Add(CreateLogInResult(logInResult, cryptoHelper));
        xParams.Add(new XElement("VoucherCode", cryptoHelper.Encrypt(voucherCode)));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "VoucherToCash", xParams);
        var xResult = xDoc.GetElement("VoucherToCashResult");

        return new VoucherToCashResult
        {
            Succeeded = xResult.GetBoolean("Succeeded", "false"),
            Amount = xResult.GetDouble("Amount", 0.0)
        };
    }

    #endregion

    #region Capabilities

    /// <summary>
    /// Reads five capability groups. Each group is the list of PrintCapabilitiesItem children of
    /// its element, in reply order, converted by ConvertToPrintCapabilitiesItems. No CheckCode or
    /// encryption is involved.
    /// </summary>
    public async Task<PrintCapabilities> GetPrintCapabilities(LanguageOptions languageOption)
    {
        var xParams = new XElement("parameters");
        xParams.Add(new XElement("LanguageOptions", languageOption.ToString()));
        var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "GetPrintCapabilities", xParams);
        var xResult = xDoc.GetElement("PrintCapabilities");
        return new PrintCapabilities
        {
            Duplex = ConvertToPrintCapabilitiesItems(xResult.GetElement("Duplex").Elements("PrintCapabilitiesItem")),
            Color = ConvertToPrintCapabilitiesItems(xResult.GetElement("Color").Elements("PrintCapabilitiesItem")),
            PaperSize = ConvertToPrintCapabilitiesItems(xResult.GetElement("PaperSize").Elements("PrintCapabilitiesItem")),
            PageOrientation = ConvertToPrintCapabilitiesItems(xResult.GetElement("PageOrientation").Elements("PrintCapabilitiesItem")),
            Stapling = ConvertToPrintCapabilitiesItems(xResult.GetElement("Stapling").Elements("PrintCapabilitiesItem"))
        };
    }
    #endregion

    #region Kiosk

    /// <summary>
    /// Requests the kiosk account with no parameters and no CheckCode. The helper built from AppKey
    /// is used only to decrypt, with the CheckCode found inside KioskAccountResult. Any exception,
    /// from the call or from any parse, is caught and yields a new empty KioskAccountResult, so a
    /// failure looks the same as a reply without an account.
    /// </summary>
    public async Task<KioskAccountResult> GetKioskAccount()
    {
        try
        {
            var kioskAccountResult = new KioskAccountResult();
            var cryptoHelper = new CryptoHelper(AppKey);
            var xParams = new XElement("parameters");
            var xDoc = await ws.CallSoapMethod(ServiceUrl, Interface, "GetKioskAccount", xParams);
            var xResult = xDoc.GetElement("KioskAccountResult");
            var xAccount = xResult.GetElement("Account");
            var xMpPrintingPreferences = xAccount.GetElement("MpPrintingPreferences");
            // An Id that is missing, 0 or negative means no account is mapped, and the result
            // keeps its initial CheckCode and Account. For example, Id "17" fills every field
            // below, while Id "0" returns the result unchanged.
            if (xAccount.GetInt("Id",0) > 0)
            {
                // Here CheckCode is read from the KioskAccountResult element, whereas Login and
                // ReadAccount read it from the reply document. It is stored on the result and used
                // for every Decrypt below.
                kioskAccountResult.CheckCode = xResult.GetString("CheckCode");
                kioskAccountResult.Account.AccountId = cryptoHelper.Decrypt(xAccount.GetString("AccountId"), kioskAccountResult.CheckCode);
                kioskAccountResult.Account.Administrator = xAccount.GetBoolean("Administrator", "false");
                kioskAccountResult.Account.Balance = xAccount.GetDouble("Balance", 0.0);
                kioskAccountResult.Account.BalanceFormatted = xAccount.GetString("BalanceFormatted");
                kioskAccountResult.Account.ClientType = (ClientType)Enum.Parse(typeof(ClientType), xAccount.GetString("ClientType"));
                kioskAccountResult.Account.Domain = cryptoHelper.Decrypt(xAccount.GetString("Domain"), kioskAccountResult.CheckCode);
                kioskAccountResult.Account.Emailaddress = cryptoHelper.Decrypt(xAccount.GetString("Emailaddress"), kioskAccountResult.CheckCode);
                kioskAccountResult.Account.Id = xAccount.GetInt("Id", 0);
                kioskAccountResult.Account.IsActivated = xAccount.GetBoolean("IsActivated", "false");
                kioskAccountResult.Account.Language = (LanguageOptions)Enum.Parse(typeof(LanguageOptions), xAccount.GetString("Language"));
                kioskAccountResult.Account.UserName = cryptoHelper.Decrypt(xAccount.GetString("UserName"), kioskAccountResult.CheckCode);
                kioskAccountResult.Account.MpPrintingPreferences.ChangingColorEnabled = xMpPrintingPreferences.GetBoolean("ChangingColorEnabled", "false");
                kioskAccountResult.Account.MpPrintingPreferences.ChangingDuplexEnabled = xMpPrintingPreferences.GetBoolean("ChangingDuplexEnabled", "false");
                kioskAccountResult.Account.MpPrintingPreferences.ChangingPagePerSheetEnabled = xMpPrintingPreferences.GetBoolean("ChangingPagePerSheetEnabled", "false");
                kioskAccountResult.Account.MpPrintingPreferences.ChangingStapleEnabled = xMpPrintingPreferences.GetBoolean("ChangingStapleEnabled", "false");
                kioskAccountResult.Account.MpPrintingPreferences.ColorPreference = (ColorPreference)Enum.Parse(typeof(ColorPreference), xMpPrintingPreferences.GetString("ColorPreference"));
                kioskAccountResult.Account.MpPrintingPreferences.DuplexPreference = (DuplexPreference)Enum.Parse(typeof(DuplexPreference), xMpPrintingPreferences.GetString("DuplexPreference"));
				// ChargeFlag and PagePerSheetPreference are not read in this mapping, so they keep
				// the values the result's account starts with.
				kioskAccountResult.Account.MpPrintingPreferences.StaplePreference = (StaplePreference)Enum.Parse(typeof(StaplePreference), xMpPrintingPreferences.GetString("StaplePreference"));
				kioskAccountResult.Account.PersonallanviNixId = cryptoHelper.Decrypt(xAccount.GetString("PersonallanviNixId"), kioskAccountResult.CheckCode);
                kioskAccountResult.Account.PersonalPrinterName = cryptoHelper.Decrypt(xAccount.GetString("PersonalPrinterName"), kioskAccountResult.CheckCode);
                kioskAccountResult.Account.PrimaryPin = cryptoHelper.Decrypt(xAccount.GetString("PrimaryPin"), kioskAccountResult.CheckCode);
                kioskAccountResult.Account.SecondaryPin = cryptoHelper.Decrypt(xAccount.GetString("SecondaryPin"), kioskAccountResult.CheckCode);
                var aliasses = new List<Alias>();
                // Aliases are rebuilt in order from every child of Aliasses and replace the
                // account's array.
                foreach (var a in xAccount.GetElement("Aliasses").Elements())
                {
                    aliasses.Add(new Alias
                    {
                        EmailAlias = cryptoHelper.Decrypt(a.GetString("EmailAlias"), kioskAccountResult.CheckCode),
                        Activated = a.GetBoolean("Activated", "false"),
                        Delete = a.GetBoolean("Delete", "false")
                    });
                }
                kioskAccountResult.Account.Aliasses = aliasses.ToArray();
            }

            return kioskAccountResult;
        }
        catch (Exception)
        {
            return new KioskAccountResult();
        }

    }

    #endregion Kiosk

    /// <summary>
    /// Turns each element into a PrintCapabilitiesItem, using "" for a missing Value or Text and
    /// keeping input order; an empty sequence gives an empty array.
    /// </summary>
    private PrintCapabilitiesItem[] ConvertToPrintCapabilitiesItems(IEnumerable<XElement> items)
    {
        var printCapabilityItemList = new List<PrintCapabilitiesItem>();
        foreach (var x in items)
        {
            printCapabilityItemList.Add(new PrintCapabilitiesItem
            {
                Value = x.GetString("Value", ""),
                Text = x.GetString("Text", "")
            });
        }
        return printCapabilityItemList.ToArray();
    }
}
#endregion Appservice webservice
