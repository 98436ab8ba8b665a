/*
 * Token request for the JSON log endpoint; cacheable by the base default.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class HsLoggerTokenRequest : ServiceTokenRequest {
        public override string Url {
            get { return "https://service.example/api/token/log/json/"; }
        }
    }
}
