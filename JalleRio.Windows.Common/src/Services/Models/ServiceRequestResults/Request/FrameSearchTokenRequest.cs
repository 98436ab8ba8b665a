/*
 * Token request with a fixed snippet-search endpoint, cacheable by the base default.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class FrameSearchTokenRequest : ServiceTokenRequest {
        public override string Url {
            get { return "https://service.example/api/token/search/snippet/"; }
        }
    }
}
