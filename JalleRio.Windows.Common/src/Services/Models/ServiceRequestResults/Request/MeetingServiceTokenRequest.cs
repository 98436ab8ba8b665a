/*
 * Token request for a meeting token keyed by Oid; the constructor builds the path once, including
 * a query that asks for JSON format.
 */
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class MeetingServiceTokenRequest : ServiceTokenRequest {
        private string url;

        public MeetingServiceTokenRequest(Oid oid) {
            this.url = string.Format("https://service.example/api/v1/token/{0}/meeting/token/?format=json", oid);
        }

        public override string Url {
            get { return this.url; }
        }
    }
}
