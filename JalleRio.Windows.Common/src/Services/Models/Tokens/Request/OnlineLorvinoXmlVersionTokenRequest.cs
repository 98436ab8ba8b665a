using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;

namespace JalleRio.Windows.Common.Services.Models.Tokens.Request {
    /// <summary>
    /// Token request for the version of a presentation's stored XML.
    /// </summary>
    public class OnlineLorvinoXmlVersionTokenRequest : ServiceTokenRequest {
        private string url;

        public OnlineLorvinoXmlVersionTokenRequest(Oid oid) {
            this.url = string.Format(RemoteUrls.TokenStorageVersion, oid);
        }

        public override string Url {
            get { return this.url; }
        }
    }
}
