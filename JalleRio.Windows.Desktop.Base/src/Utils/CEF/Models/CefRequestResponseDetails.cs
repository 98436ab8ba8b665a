/*
 * Carries the MIME type, status code and callback flag for a browser response, defaulting to OK
 * with ContinueWithCallback true, and compares instances by value over those three fields.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.Models
{
    using System.Net;

    public class CefRequestResponseDetails
    {
        public CefRequestResponseDetails()
        {
            this.ContinueWithCallback = true;
            this.StatusCode = HttpStatusCode.OK;
        }

        public string MimeType { get; set; }

        public bool ContinueWithCallback { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var arg = obj as CefRequestResponseDetails;

            if (arg == null)
            {
                return false;
            }

            return this.ContinueWithCallback == arg.ContinueWithCallback && this.MimeType == arg.MimeType
                   && this.StatusCode == arg.StatusCode;
        }

        /// <summary>
        /// Hashes the three fields joined into one string, so equal objects hash alike. All three
        /// properties are settable, so changing one after the object is used as a dictionary key
        /// changes its hash.
        /// </summary>
        public override int GetHashCode()
        {
            return
                $"{this.ContinueWithCallback}{this.MimeType}{this.StatusCode}"
                    .GetHashCode();
        }
    }
}
