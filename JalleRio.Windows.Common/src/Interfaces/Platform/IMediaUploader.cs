/*
 * Uploads a media file and wraps the outcome in a service request result.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.Common.Interfaces.Platform
{
	public interface IMediaUploader
	{
		Task<ServiceRequestResult<MediaUploadResult>> UploadMediaAsync(MediaUploadFile mediaUploadFile);
	}
}
