/*
 * Token request with a fixed image-search endpoint, cacheable by the base default.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class ImageSearchTokenRequest : ServiceTokenRequest {
        public override string Url {
            get { return "https://service.example/api/token/search/image/"; }
        }
    }
}
