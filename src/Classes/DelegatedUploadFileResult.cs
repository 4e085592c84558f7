namespace lanviNix.Webservice.Classes
{
    public  class DelegatedUploadFileResult
    {
        /// <summary>
        ///After the upload of a file a pincode is returned so the user can claim the file
        /// </summary>
        public string Pincode { get; set; }

        /// <summary>
        /// Was the file uploaded successfully
        /// </summary>
        public UploadFileState UploadFileState { get; set; }

        public DelegatedUploadFileResult()
        {
            Pincode = string.Empty;
            // Starts as Failed with an empty pincode, so an unset result reads as an unsuccessful
            // upload.
            UploadFileState = UploadFileState.Failed;
        }
    }
}
