/*
 * Token request for deleting one object-library entry; the constructor puts objectId into the path
 * once and Url returns that stored string.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class DeleteObjectFromPersonalLibraryTokenRequest : ServiceTokenRequest {
        private string url;

        public DeleteObjectFromPersonalLibraryTokenRequest(string objectId) {
            this.url = string.Format("https://service.example/api/token/objectlibraryservice/{0}/delete/", objectId);
        }

        public override string Url {
            get { return this.url; }
        }
    }
}
