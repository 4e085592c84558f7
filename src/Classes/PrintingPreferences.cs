namespace lanviNix.Webservice.Classes
{
    /// <summary>
    /// Has no initialisers. Every Changing...Enabled flag starts false and each preference holds
    /// its enum's zero member until set.
    /// </summary>
    public  class PrintingPreferences
    {
        /// <summary>
        /// gets of sets if the user is allowed to change the colormode
        /// </summary>
        public bool ChangingColorEnabled { get; set; }

        /// <summary>
        /// gets of sets if the user is allowed to change duplex
        /// </summary>
        public bool ChangingDuplexEnabled { get; set; }

        /// <summary>
        /// gets of sets if the user is allowed to change the Pages Per Sheet
        /// </summary>
        public bool ChangingPagePerSheetEnabled { get; set; }

        /// <summary>
        /// gets of sets if the user is allowed to change stapling
        /// </summary>
        public bool ChangingStapleEnabled { get; set; }

        /// <summary>
        /// gets or sets the colorpreference of a user
        /// </summary>
        public ColorPreference ColorPreference { get; set; }

        /// <summary>
        /// gets or sets the default duplex option for the user
        /// </summary>
        public DuplexPreference DuplexPreference { get; set; }

        /// <summary>
        /// gets or sets the pages per sheet preference for a user
        /// </summary>
        public PagesPerSheetPreference PagePerSheetPreference { get; set; }

        /// <summary>
        /// gets or sets the staplepreference for a user
        /// </summary>
        public StaplePreference StaplePreference { get; set; }

        public  PrintingPreferences() { }
    }
}
