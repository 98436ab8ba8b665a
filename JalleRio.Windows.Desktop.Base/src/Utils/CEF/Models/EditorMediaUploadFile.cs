/*
 * Describes one media file uploaded from the editor, adding an id, media URL, MIME type,
 * conversion flag and upload token to the base upload file.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.Models
{
    using System;

    using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

    public class EditorMediaUploadFile : MediaUploadFile
    {
        public EditorMediaUploadFile()
        {
            // Without a given id, a new GUID is used, written as 32 hex digits with no hyphens.
            this.Id = Guid.NewGuid().ToString("N");
        }

        public EditorMediaUploadFile(string id)
        {
            this.Id = id;
        }

        public string Id { get; private set; }

        public string MediaUrl { get; set; }

        public bool IsConversionNeeded { get; set; }

        public string MimeType { get; set; }

        public MediaUploadInitResult UploadToken { get; set; }
    }
}
