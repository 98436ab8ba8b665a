/*
 * Token request to read a presentation's stored Lorvino XML; the Oid is formatted into the storage
 * read path once in the constructor.
 */
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class LorvinoXmlDownloadTokenRequest : ServiceTokenRequest {
        private string url;

        public LorvinoXmlDownloadTokenRequest(Oid oid) {
            this.url = string.Format("https://service.example/api/v3/presentation/token/storage/{0}/read/", oid);
        }

        public override string Url {
            get { return this.url; }
        }
    }
}
