/*
 * Fetches a storyboard for an object id from a fixed remote URL through the injected IHttpClient,
 * with cancellation support and null requested as the error result.
 */
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services
{
    public class StoryboardService: IStoryboardService
    {
	    private readonly IHttpClient httpClient;

		public StoryboardService(IHttpClient httpClient)
		{
			this.httpClient = httpClient;
		}

		public async Task<Storyboard> GetStoryboard(Oid oid, CancellationToken cancellationToken)
		{
			// A null oid yields null without any request being made, which also keeps
			// oid.ToString() below from being called on null.
			if (oid == null)
				return null;
			return await httpClient
					.GetAsync<Storyboard>(RemoteUrls.StoryboardUrl, oid.ToString())
					.WithCancellationToken(cancellationToken)
					.InCaseOfErrorReturn(null);
		}
    }
}
