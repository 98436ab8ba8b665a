/*
 * Token request with a fixed desktop URL-conversion backend endpoint; cacheable by the base
 * default.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class MediaConversionTokenRequest : ServiceTokenRequest {
        public override string Url {
            get { return "https://service.example/backend/conversion/urlconv/desktop/"; }
        }
    }
}
