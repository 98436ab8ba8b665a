/*
 * Token request with a fixed object-library list endpoint, cacheable by the base default.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class ListPersonalLibraryTokenRequest : ServiceTokenRequest {
        public override string Url {
            get { return "https://service.example/api/token/objectlibraryservice/list/"; }
        }
    }
}
