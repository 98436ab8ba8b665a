/*
 * Token request with a fixed log endpoint, distinct from the JSON log one.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class HsLegacyLoggerTokenRequest : ServiceTokenRequest {
        public override string Url {
            get { return "https://service.example/api/token/log/"; }
        }
    }
}
