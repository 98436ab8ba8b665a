/*
 * Stands in for a media upload service without any network or data transfer: every requested media
 * ID is reported as already online, and the upload steps return canned results. Initializing and
 * finalizing report success with status 200, while the upload step returns an empty result. None
 * of the methods reads the file, the token or the extra parameters.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.FakeServices
{
	/// <summary>
	/// Every media is reported as already online, and uploads succeed without transferring data.
	/// </summary>
	public class FakeMediaUploaderService : IMediaUploaderService
	{
		/// <summary>
		/// The returned set is built from the given IDs, so duplicate IDs collapse into one entry
		/// and the check always reports success.
		/// </summary>
		public Task<OnlineMediaAvailabilityResult> CheckOnlineMediaAvailabilityAsync(IList<string> mediaIds, CancellationToken cancellationToken)
		{
			return Task.FromResult(new OnlineMediaAvailabilityResult
			{
				IsCheckSucceeded = true,
				OnlineMediaIds = new HashSet<string>(mediaIds)
			});
		}

		public Task<ServiceRequestResult<MediaUploadInitResult>> InitializeUploadAsync(
			MediaUploadFile file,
			params KeyValuePair<string, object>[] additionalParameters)
		{
			var result = new ServiceRequestResult<MediaUploadInitResult>()
			{
				Content = new MediaUploadInitResult()
				{
					IsSucceeded = true,
					StatusCode = 200,
				}
			};
			return Task.FromResult(result);
		}

		public Task<ServiceRequestResult<FileUploadResult>> UploadAsync(
			MediaUploadFile file,
			MediaUploadInitResult token,
			CancellationToken cancellationToken = default(CancellationToken),
			IObserver<UploadProgress> observer = null)
		{
			// The returned result has no Content set.
			return Task.FromResult(new ServiceRequestResult<FileUploadResult>());
		}

		/// <summary>
		/// T needs a public parameterless constructor, because Activator.CreateInstance&lt;T&gt;
		/// throws otherwise.
		/// </summary>
		public Task<ServiceRequestResult<T>> FinalizeUploadAsync<T>(MediaUploadFile file, MediaUploadInitResult token)
			where T : MediaUploadResult
		{
			// The content is created as an instance of T itself.
			var content = Activator.CreateInstance<T>();
			content.IsSucceeded = true;
			content.StatusCode = 200;
			// Every finalized file gets this same fixed URL.
			content.MediaUrl = "https://local.lorvino.media/whatever";
			var result = new ServiceRequestResult<T>()
			{
				Content = content
			};
			return Task.FromResult(result);
		}
	}
}
