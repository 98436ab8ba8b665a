/*
 * Wraps personal-library and frame operations as token requests sent through the injected
 * IHttpClient, each yielding the raw response string. Add, delete, list and frame search share
 * SendTokenRequest, which attaches optional byte content and the XLorvino header and asks for null
 * as the error result.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services
{
	public class PersonalLibraryService: IPersonalLibraryService
	{
		private readonly IHttpClient httpClient;

		public PersonalLibraryService(IHttpClient httpClient)
		{
			this.httpClient = httpClient;
		}

        public async Task<string> AddObject(byte[] objectDetails)
        {
			return await SendTokenRequest(new AddObjectToPersonalLibraryTokenRequest(), objectDetails);
        }

        public async Task<string> DeleteObject(string objectId)
        {            
			return await SendTokenRequest(new DeleteObjectFromPersonalLibraryTokenRequest(objectId));
        }

        public async Task<string> GetObjectsJson()
        {
            return await SendTokenRequest(new ListPersonalLibraryTokenRequest());
        }

        public async Task<string> GetFrameRecommendationsJson()
        {
			// Builds its own chain instead of using SendTokenRequest, because it needs form data:
			// offset 0 with limit 300 asks for the first 300 recommendations only.
			return await httpClient.SendTokenRequestAsync<string>(new FrameRecommendationTokenRequest())
				.WithFormData("limit", "300")
				.WithFormData("offset", "0")
				.WithXLorvinoHeader()
				.InCaseOfErrorReturn(null);
        }

        public async Task<string> SearchForFrames(byte[] searchDetails)
        {
			return await SendTokenRequest(new FrameSearchTokenRequest(), searchDetails);
        }
	    /// <summary>
	    /// byteContent defaults to null so body-less requests such as delete and list can share
	    /// this helper.
	    /// </summary>
	    private async Task<string> SendTokenRequest(ServiceTokenRequest tokenRequest, byte[] byteContent = null)
	    {
		    return await httpClient
				    .SendTokenRequestAsync<string>(tokenRequest)
				    .WithContentIfNotNull(byteContent)
				    .WithXLorvinoHeader()
				    .InCaseOfErrorReturn(null);
	    }

	}
}
