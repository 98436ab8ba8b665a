/*
 * Like the object-library delete request, but places styleId into a theme-service delete path,
 * built once in the constructor.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class DeleteUserStyleTokenRequest : ServiceTokenRequest {
        private string url;

        public DeleteUserStyleTokenRequest(string styleId) {
            this.url = string.Format("https://service.example/api/token/themeservice/{0}/delete/", styleId);
        }

        public override string Url {
            get { return this.url; }
        }
    }
}
