/*
 * Token request with a fixed desktop upload-token backend endpoint; cacheable by the base default.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class MediaUploadTokenRequest : ServiceTokenRequest {
        public override string Url {
            get { return "https://service.example/backend/upload/token/desktop/"; }
        }
    }
}
