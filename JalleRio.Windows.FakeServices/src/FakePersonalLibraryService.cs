/*
 * Stands in for the personal library service: the object list is read from an embedded JSON
 * resource, while adding, deleting, frame recommendations and frame search ignore their arguments
 * and complete at once with an empty string.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;

namespace JalleRio.Windows.FakeServices
{
	public class FakePersonalLibraryService : IPersonalLibraryService
	{
		public async Task<string> GetObjectsJson()
		{
			// The resource is read synchronously and wrapped in an already finished task, so the
			// await never yields.
			return await Task.FromResult(EmbeddedResourceHelper.GetResourceStringOrDummy("JalleRio.Windows.FakeServices.Flash.PersonalLibrary.object_list.json"));
		}

		public Task<string> AddObject(byte[] objectDetails)
		{
			return Task.FromResult(string.Empty);
		}

		public Task<string> DeleteObject(string objectId)
		{
			return Task.FromResult(string.Empty);
		}

		public Task<string> GetFrameRecommendationsJson()
		{
			return Task.FromResult(string.Empty);
		}

		public Task<string> SearchForFrames(byte[] searchDetails)
		{
			return Task.FromResult(string.Empty);
		}
	}
}
