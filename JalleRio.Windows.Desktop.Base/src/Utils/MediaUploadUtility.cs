/*
 * Builds the multipart form-data body for a media upload. The body holds a filename field, one
 * field for each URL-encoded pair in the token's parameter string, and the file's bytes last as a
 * binary part. The file is opened through the injected file manager, and its stream becomes the
 * body of the final part.
 */
using System.Net.Http;
using System.Web;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Media;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Desktop.Utils
{
    /// <summary>
    /// The media upload helper.
    /// </summary>
    public class MediaUploadUtility : IMediaUploadUtility
    {
        /// <summary>
        /// Disposition type shared by every part, both the plain fields and the file part.
        /// </summary>
        private const string FormDataValue = "form-data";
        private const string FileName = "Filename";

        private readonly IFileManager fileManager;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MediaUploadUtility"/> class.
        /// </summary>
        /// <param name="fileManager">The file manager instance.</param>
        public MediaUploadUtility(IFileManager fileManager)
        {
            this.fileManager = fileManager;
        }

        /// <summary>
        /// Creates media upload data content.
        /// </summary>
        /// <param name="file">The file that needs to be uploaded.</param>
        /// <param name="token">The token used to upload the file, including the file's form parameters.</param>
        /// <returns>The <see cref="HttpContent"/>.</returns>
        public HttpContent CreateMediaUploadData(MediaUploadFile file, MediaUploadInitResult token)
        {
            var formDataContent = new MultipartFormDataContent();

            // Decodes a query-style string into a collection, so "a=1&b=2" yields keys "a" and
            // "b".
            var parameterValues = HttpUtility.ParseQueryString(token.Parameters);

            // The filename field is added before any token parameter, so it is always the first
            // part of the body.
            var filenameContent = CreateStringContent(FileName, file.Name);
            formDataContent.Add(filenameContent);

            // Enumerating the collection yields its keys; the indexer returns the value, with
            // repeated keys joined by commas.
            foreach (string parameter in parameterValues)
            {
                var stringParameter = CreateStringContent(parameter, parameterValues[parameter]);
                formDataContent.Add(stringParameter);
            }

            // The file is opened only after every text field is built; a null stream ends the call
            // with an ArgumentException.
            var stream = this.fileManager.OpenFileRead(file.Path);
            if (stream == null)
            {
                throw new System.ArgumentException(
                    string.Format("Could not open '{0}' read.", file?.Path));
            }
            
            // The file part is added last, after all the text fields.
            var fileContent = CreateFileContent(stream, file.Name);
            formDataContent.Add(fileContent);
            
            return formDataContent;
        }

        private StringContent CreateStringContent(string key, string value)
        {
            var stringContent = value.ToStringContent();
            // The key is wrapped in quotes by hand, so key policy produces name="policy" in the
            // header.
            stringContent.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue(FormDataValue)
            {
                Name = $"\"{key}\"",
            };
            // Clears any Content-Type left by the string conversion, so each text field carries
            // only its Content-Disposition header.
            stringContent.Headers.ContentType = null;
            return stringContent;
        }

        private StreamContent CreateFileContent(System.IO.Stream stream, string fileName)
        {
            // The part name is fixed to "file" and the type to application/octet-stream, whatever
            // the real file type is.
            return new StreamContent(stream)
            {
                Headers =
             {
                 ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue(FormDataValue)
                 {
                     Name = "\"file\"",
                     FileName = "\"" + fileName + "\"",
                 },
                 ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream"),
             },
            };
        }
    }
}
