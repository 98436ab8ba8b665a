/*
 * Asks the server whether an email address may be invited to collaborate. Null is returned without
 * any request when the address is blank or the health checker reports offline. Otherwise a GET is
 * sent with the email as a query parameter, and null is given as the error fallback. Callers
 * therefore get null for several distinct situations and cannot tell them apart.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Services.Services;

namespace JalleRio.Windows.Services.Services
{
    using JalleRio.Windows.Common.Interfaces;
    using JalleRio.Windows.Common.Services.Models.Share;
    using JalleRio.Windows.Common.Interfaces.Platform;

    public class CollaborateService : ICollaborateService
    {
        private readonly IHttpClient httpClient;
        private readonly IConnectionHealthChecker connectionHealthChecker;

        public CollaborateService(IHttpClient httpClient, IConnectionHealthChecker connectionHealthChecker)
        {
            this.httpClient = httpClient;
            this.connectionHealthChecker = connectionHealthChecker;
        }

        public async Task<CanBeInvitedResult> CanBeInvited(string email)
        {
            // Whitespace-only input counts as blank and is rejected before the online check.
            if (string.IsNullOrWhiteSpace(email))
            {
                return null;
            }

            // If we are offline we return null as we cannot check or invite anyone
            if (!this.connectionHealthChecker.IsOnline)
            {
                return null;
            }

            var result = await this.httpClient.GetAsync<CanBeInvitedResult>("https://app.example/api/v1/user-can-collaborate/")
                    .WithQuery("email", email)
                    .InCaseOfErrorReturn(null);
            return result;
        }
    }
}
