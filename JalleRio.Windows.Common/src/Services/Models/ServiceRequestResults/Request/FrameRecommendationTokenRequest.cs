/*
 * Token request with a fixed frame-recommendation endpoint; cacheable by the base default.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class FrameRecommendationTokenRequest : ServiceTokenRequest {
        public override string Url {
            get { return "https://service.example/api/token/framerecommendation/"; }
        }
    }
}
