/*
 * Write counterpart of the download request: the Oid goes into the storage write path, built once
 * when the object is constructed.
 */
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class LorvinoXmlUploadTokenRequest : ServiceTokenRequest {
        private string url;

        public LorvinoXmlUploadTokenRequest(Oid oid) {
            this.url = string.Format("https://service.example/api/v3/presentation/token/storage/{0}/write/", oid);
        }

        public override string Url {
            get { return this.url; }
        }
    }
}
