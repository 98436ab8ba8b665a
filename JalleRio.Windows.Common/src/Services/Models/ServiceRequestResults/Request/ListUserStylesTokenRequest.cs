/*
 * Token request with a fixed theme-service list endpoint, cacheable by the base default.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class ListUserStylesTokenRequest : ServiceTokenRequest {
        public override string Url {
            get { return "https://service.example/api/token/themeservice/list/"; }
        }
    }
}
