/*
 * Fetches one page of the user's own and shared presentations from the v4 presentation endpoint
 * through the injected IHttpClient, with the schema_version value taken from IRemoteLorvinoFilter.
 */
namespace JalleRio.Windows.Services.Services
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using JalleRio.Windows.Common.Interfaces.Platform;
    using JalleRio.Windows.Common.Services.Interfaces;
    using JalleRio.Windows.Common.Services.Models;
    using JalleRio.Windows.Services.Fluent;

    public class ListService : IListService
    {
        private readonly IHttpClient httpClient;
        private readonly IRemoteLorvinoFilter remoteLorvinoFilter;

        public ListService(IHttpClient httpClient, IRemoteLorvinoFilter remoteLorvinoFilter)
        {
            this.httpClient = httpClient;
            this.remoteLorvinoFilter = remoteLorvinoFilter;
        }

        public async Task<IEnumerable<RemoteLorvino>> GetLorvinoListForRangeAsync(CancellationToken cancellationToken, uint offset, uint count)
        {
            // The offset and count arguments become the offset and limit query values, so offset
            // 40 with count 20 sends limit=20 and offset=40, with the ordering value -modified_at.
            var variables = new Dictionary<string, string>
            {
                { "mine+shared", "true" },
                { "ordering", "-modified_at" },
                { "limit", count.ToString() },
                { "offset", offset.ToString() },
                { "include_user_permissions", "true" },
                { "schema_version", this.remoteLorvinoFilter.SupportedSchemaVersion }
            };

            // Unlike the folder calls, this request sets no Accept type and passes null as the
            // error fallback, so callers can get null instead of a sequence.
            return await this.httpClient.GetAsync<IEnumerable<RemoteLorvino>>("https://slides.example/api/v4/presentation/")
                .WithCancellationToken(cancellationToken)
                .WithQuery(variables)
                .InCaseOfErrorReturn(null);
        }
    }
}
