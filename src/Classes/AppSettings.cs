/*
 * Plain data classes that describe application settings: login limits, allowed page media,
 * languages, domains, layout colours and images, payment options and file size limits. AppSettings
 * nests ListItem arrays and a LayoutSettings object, which in turn holds Color and Images arrays,
 * while LanguageTable holds name/value pairs. Initializers give every array and string property a
 * non-null default, so a newly created object can be read without null checks. Bool and int
 * properties without an initializer start at false or zero.
 */
using System;

namespace lanviNix.Webservice.Classes
{
    public class AppSettings
    {
        public bool AgreementAcceptance { get; set; }
        /// <summary>
        /// With the defaults, ShowCapthaAfterNumberOfAttempts (2) is one below this limit (3).
        /// </summary>
        public int AllowedNumberOfLoginAttempts { get; set; } = 3;
        /// <summary>
        /// Array.Empty returns a shared zero-length array, so assign a new array to supply items
        /// rather than expecting to add to this one.
        /// </summary>
        public ListItem[] AllowedPageMediaSizes { get; set; } = Array.Empty<ListItem>();// shows the allowed pagemediasizes in the application
        public ListItem[] AllowedPageMediaTypes { get; set; } = Array.Empty<ListItem>(); // shows the allowed pagemedia types in the application
        public ListItem[] AvailableLanguages { get; set; } = Array.Empty<ListItem>();
        public bool CreateKioskAccount { get; set; }
        public string CreateAccountUrl { get; set; } = "";
        public int CurrencyDecimalDigits { get; set; }
        /// <summary>
        /// No initializer, so this starts at the zero value of LanguageOptions.
        /// </summary>
        public LanguageOptions DefaultLanguage { get; set; }
        public bool DisableCloseAccount { get; set; }
        public bool DisableCreateAccount { get; set; }
        public ListItem[] Domains { get; set; } = Array.Empty<ListItem>();
        public bool ForceTheme { get; set; }
        /// <summary>
        /// Created per instance, so LayoutSettings.Colors and Images can be read straight away as
        /// empty arrays.
        /// </summary>
        public LayoutSettings LayoutSettings { get; set; } = new LayoutSettings();
        public bool MaskDocumentNames { get; set; }
        public int MaximumFilesInZip { get; set; }
        public int MaximumUploadFileSize { get; set; }
        public int MaxSpoolFileSize { get; set; }
        public string MediaSizeNamePreference { get; set; } = "";
        public string MediaTypePreference { get; set; } = "";
        public bool MultipleDomainsActive { get; set; }
        public string LanviNixUrl { get; set; } = "";
        public string LanviNixVersion { get; set; } = "";
        public string NoDomainFriendlyName { get; set; } = "local";
        public int PasswordLength { get; set; }
        public string PaymentUrl { get; set; } = "";
        public string PrimaryPincodeDescription { get; set; } = "";
        public bool RemoveLocalLoginButton { get; set; }
        public string SecondaryPincodeDescription { get; set; } = "";
        public int ShowCapthaAfterNumberOfAttempts { get; set; } = 2;
        public bool ShowNegativeBalance { get; set; }
        public string SupportedExtentions { get; set; } = "";
        public bool UsePaymentModule { get; set; }
        public bool UsePaymentServiceProvider { get; set; }
        public bool UseVouchers { get; set; }
        public string WorkingWith { get; set; } = "";
    }

    public class LanguageTable
    {
        public LanguageItem[] LanguageItems { get; set; } = Array.Empty<LanguageItem>();
    }
    public class LanguageItem
    {
        public string Name { get; set; } = "";
        public string Value { get; set; } = "";
    }
    public class LayoutSettings
    {
        /// <summary>
        /// R, G and B are plain ints, and nothing here limits them to 0-255.
        /// </summary>
        public Color[] Colors { get; set; } = Array.Empty<Color>();
        public Images[] Images { get; set; } = Array.Empty<Images>();
    }
    public class Images
    {
        public bool Active { get; set; }
        public string Device { get; set; } = "";
        public string Extension { get; set; } = "";
        public int Height { get; set; }
        public string ImageType { get; set; } = "";
        public string State { get; set; } = "";
        public int Size { get; set; }
        public int Width { get; set; }
    }
    public class Color
    {
        public int B { get; set; }
        public string Description { get; set; } = "";
        public int G { get; set; }
        public string Name { get; set; } = "";
        public int R { get; set; }
    }
    public class ListItem
    {
        public bool Enabled { get; set; }
        public string Text { get; set; } = "";
        public string Value { get; set; } = "";
    }

 
}
