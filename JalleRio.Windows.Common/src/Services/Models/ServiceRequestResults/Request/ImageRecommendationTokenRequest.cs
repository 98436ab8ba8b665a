/*
 * Token request with a fixed image-recommendation endpoint, cacheable by the base default.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class ImageRecommendationTokenRequest : ServiceTokenRequest {
        public override string Url {
            get { return "https://service.example/api/token/imagerecommendation/"; }
        }
    }
}
