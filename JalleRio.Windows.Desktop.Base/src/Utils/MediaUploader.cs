/*
 * Uploads media in three service steps: initialize, upload and finalize. Each step's result is
 * checked, and any failure throws MediaUploadException. The two public methods differ in result
 * type. Only the conversion variant forwards a progress observer and extra parameters.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.Media;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Desktop.Utils
{
	public class MediaUploader : IMediaUploader
	{
		private readonly IMediaUploaderService mediaUploaderService;

		public MediaUploader(IMediaUploaderService mediaUploaderService)
		{
			this.mediaUploaderService = mediaUploaderService;
		}

		public async Task<ServiceRequestResult<MediaUploadResult>> UploadMediaAsync(MediaUploadFile mediaUploadFile, CancellationToken cancellationToken)
		{
			// Passes no progress observer, and the params array is left empty.
			return await UploadMediaImplAsync<MediaUploadResult>(mediaUploadFile, cancellationToken, null);
		}

		public async Task<ServiceRequestResult<MediaUploadResultWithConversionToken>> UploadMediaWithConversionAsync(MediaUploadFile mediaUploadFile, CancellationToken cancellationToken, System.IObserver<UploadProgress> progressObserver, params KeyValuePair<string, object>[] additionalParameters)
		{
			return await UploadMediaImplAsync<MediaUploadResultWithConversionToken>(mediaUploadFile, cancellationToken, progressObserver, additionalParameters);
		}

		private async Task<ServiceRequestResult<TResultType>> UploadMediaImplAsync<TResultType>(MediaUploadFile mediaUploadFile, CancellationToken cancellationToken, System.IObserver<UploadProgress> progressObserver, params KeyValuePair<string, object>[] additionalParameters) where TResultType : MediaUploadResult
		{
			var initResult = await mediaUploaderService.InitializeUploadAsync(mediaUploadFile, additionalParameters);

			// Conversion is allowed only when the requested result type is
			// MediaUploadResultWithConversionToken or derives from it. Because && binds tighter
			// than ||, a plain upload that the server says needs conversion is rejected before any
			// bytes are sent.
			bool conversionPossible = typeof(MediaUploadResultWithConversionToken).IsAssignableFrom(typeof(TResultType));
			if (!initResult.IsValidResult() || !conversionPossible && initResult.Content.IsConversionNeeded)
			{
				throw new MediaUploadException();
			}

			// The initialization content is handed to both upload and finalize. The cancellation
			// token reaches only this upload step.
			var uploadResult = await mediaUploaderService.UploadAsync(mediaUploadFile, initResult.Content, cancellationToken, progressObserver);
			if (!uploadResult.IsValidResult())
			{
				throw new MediaUploadException();
			}

			var finalizeResult = await mediaUploaderService.FinalizeUploadAsync<TResultType>(mediaUploadFile, initResult.Content);

			if (!finalizeResult.IsValidResult())
			{
				throw new MediaUploadException();
			}

			return finalizeResult;
		}
	}
}
