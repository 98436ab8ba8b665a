/*
 * Builds the HTTP body for a media upload from the file and its upload-init token.
 */
using System.Net.Http;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.Common.Interfaces.Platform
{
	public interface IMediaUploadUtility
	{
		HttpContent CreateMediaUploadData(MediaUploadFile file, MediaUploadInitResult token);
	}
}
