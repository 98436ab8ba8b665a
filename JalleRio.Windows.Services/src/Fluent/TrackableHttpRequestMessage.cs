/*
 * A request message that also carries the MediaUploadFile being uploaded, set once at construction
 * and read-only afterward.
 */
using System.Net.Http;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.Services.Fluent
{
	public class TrackableHttpRequestMessage : HttpRequestMessage
	{
		public TrackableHttpRequestMessage(HttpMethod method, string requestUri, MediaUploadFile fileToUpload)
			: base(method, requestUri)
		{
			this.UploadFile = fileToUpload;
		}

		public MediaUploadFile UploadFile { get; }
	}
}
