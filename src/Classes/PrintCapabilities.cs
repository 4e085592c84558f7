namespace lanviNix.Webservice.Classes
{
    /// <summary>
    /// Every list starts as an empty array, never null, so a capability with no options shows as
    /// zero entries.
    /// </summary>
    public  class PrintCapabilities
    {
        /// <summary>
        /// Duplex capabilities 
        /// </summary>
        public PrintCapabilitiesItem[] Duplex { get; set; } = Array.Empty<PrintCapabilitiesItem>();

        /// <summary>
        /// Color capabilities 
        /// </summary>
        public PrintCapabilitiesItem[] Color { get; set; } = Array.Empty<PrintCapabilitiesItem>();

        /// <summary>
        /// Papersize capabilities 
        /// </summary>
        public PrintCapabilitiesItem[] PaperSize { get; set; } = Array.Empty<PrintCapabilitiesItem>();

        /// <summary>
        /// Paper orientation capabilities 
        /// </summary>
        public PrintCapabilitiesItem[] PageOrientation { get; set; } = Array.Empty<PrintCapabilitiesItem>();

        /// <summary>
        /// Stapling capabilities 
        /// </summary>
        public PrintCapabilitiesItem[] Stapling { get; set; } = Array.Empty<PrintCapabilitiesItem>();
    }
    public class PrintCapabilitiesItem
    {
        // Description of the capability
        public string Text { get; set; } = "";

        // The value of the capability
        public string Value { get; set; } = "";

        public  PrintCapabilitiesItem() { }

        /// <summary>
       /// Constructor for PrintCapabilitiesItem
       /// </summary>
       /// <param name="text"></param>
       /// <param name="value"></param>
       public PrintCapabilitiesItem(string text, string value)
        {
            // Stores the arguments as given. Passing null replaces the "" defaults with null.
            Text = text;
            Value = value;
        }

    }

}
