/*
 * Answers meeting requests without any network traffic. Only DownloadFollowHtml varies with its
 * input: it returns null for links containing "invalid". Otherwise it pairs the link with content
 * read from an embedded resource through EmbeddedResourceHelper. The other calls return empty or
 * default results.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.FakeServices
{
	public class FakeMeetingService : IMeetingService
	{
		public FakeMeetingService()
		{
		}

		public async Task<FollowHtml> DownloadFollowHtml(string remotePresentationLink)
		{
			// Ordinal, case-sensitive substring check; a null link throws NullReferenceException
			// here.
			if (remotePresentationLink.Contains("invalid"))
			{
				return null;
			}

			return await Task.FromResult(new FollowHtml
			{
				Url = remotePresentationLink,
				Content = EmbeddedResourceHelper.GetResourceStringOrDummy("JalleRio.Windows.FakeServices.Resources.follow.html")
			});
		}

		public async Task<ServiceRequestResult<CollabPolicy>> GetCollabPolicy(Oid oid)
		{
			return await Task.FromResult(new ServiceRequestResult<CollabPolicy>
			{
				Content = new CollabPolicy(),
				ContentAsString = string.Empty
			});
		}

		public async Task NotifyOnlineEditorsAboutTheUpload(CollabPolicy policy)
		{
			await Task.FromResult(true);
		}

		public async Task<string> SendMeetingRequest(string url, HttpMethod method, IDictionary<string, string> headers, byte[] content)
		{
			// Returns an empty string whatever the url, method, headers or content.
			return await Task.FromResult<string>("");
		}
	}
}
