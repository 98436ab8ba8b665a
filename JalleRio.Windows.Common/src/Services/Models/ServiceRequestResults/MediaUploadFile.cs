namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// A local media file to upload: its path, the file name and size sent to the service, and
    /// whether it is a logo.
    /// </summary>
    public class MediaUploadFile {
        public string Path { get; set; }

        public string Name { get; set; }

        public long Size { get; set; }

        public bool IsLogo { get; set; }
    }
}
