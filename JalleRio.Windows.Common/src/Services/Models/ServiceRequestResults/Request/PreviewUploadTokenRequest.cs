/*
 * Token request to write a preview for the given Oid; it extends the storage write path with a
 * preview segment, built at construction.
 */
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class PreviewUploadTokenRequest : ServiceTokenRequest {
        private string url;

        public PreviewUploadTokenRequest(Oid oid) {
            this.url = string.Format("https://service.example/api/v3/presentation/token/storage/{0}/write/preview/", oid);
        }

        public override string Url {
            get { return this.url; }
        }
    }
}
