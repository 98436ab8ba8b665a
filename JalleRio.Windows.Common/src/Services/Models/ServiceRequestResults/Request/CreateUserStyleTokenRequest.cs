/*
 * Token request with a fixed theme-service create endpoint and the base caching default.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class CreateUserStyleTokenRequest : ServiceTokenRequest {
        public override string Url {
            get { return "https://service.example/api/token/themeservice/create/"; }
        }
    }
}
