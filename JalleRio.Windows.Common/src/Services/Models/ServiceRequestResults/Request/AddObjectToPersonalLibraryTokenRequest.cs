/*
 * Token request with a fixed object-library create endpoint; IsCacheable keeps the base default of
 * true.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class AddObjectToPersonalLibraryTokenRequest : ServiceTokenRequest {
        public override string Url {
            get { return "https://service.example/api/token/objectlibraryservice/create/"; }
        }
    }
}
