namespace lanviNix.Webservice.Classes
{
    /// <summary>
    /// Only PrintRange is initialised. Copies starts at 0, not 1, FitToPage starts false and each
    /// preference starts at its enum's zero member. No value range or PrintRange syntax is checked
    /// here.
    /// </summary>
    public class PrintTicket
    {
        /// <summary>
        /// gets or sets the colormode of the job
        /// </summary>
        public ColorPreference Color { get; set; }

        /// <summary>
        /// The number of copies requested for the printout
        /// </summary>
        public int Copies { get; set; }

        /// <summary>
        /// Requested duplex setting
        /// </summary>
        public DuplexPreference Duplex { get; set; }

        /// <summary>
        /// Reduces of enlarges the job to fit on the length or width of the paper
        /// </summary>
        public bool FitToPage { get; set; }

        /// <summary>
        /// Shows the requested paper size
        /// </summary>
        public PageMediaSizePreference PageMediaSize { get; set; }

        /// <summary>
        /// Shows the requested paper weight / media type of the printout
        /// </summary>
        public PageMediaTypePreference PageMediaType { get; set; }

        /// <summary>
        /// Shows the requested paper orientation setting
        /// </summary>
        public PageOrientationPreference PageOrientation { get; set; }

        /// <summary>
        /// Shows the requested pages per sheet option
        /// </summary>
        public PagesPerSheetPreference PagesPerSheet { get; set; }

        /// <summary>
        /// Print range (1-3,5,7-10 etc.)
        /// </summary>
        public string PrintRange { get; set; } = "";

        /// <summary>
        /// Shows the requested staple preference
        /// </summary>
        public StaplePreference Stapling { get; set; }
    }
}
