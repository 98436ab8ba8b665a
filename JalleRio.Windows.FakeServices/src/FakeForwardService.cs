/*
 * Answers every forward and request call with a BadRequest status and null for the other two
 * response values. Nothing is sent, and the URL, data and method are not read.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.FakeServices
{
	public class FakeForwardService : IForwardService
	{
		public Task<ResponseWithStatusCode> ForwardWithJsonDataAsync(string url, string data, HttpMethod method)
		{
			return Task.FromResult(new ResponseWithStatusCode(HttpStatusCode.BadRequest, null, null));
		}

		public Task<ResponseWithStatusCode> GetResponseAsync(string url, HttpMethod method)
		{
			return Task.FromResult(new ResponseWithStatusCode(HttpStatusCode.BadRequest, null, null));
		}

		public Task<ResponseWithStatusCode> GetResponseWithoutAuthAsync(string url)
		{
			return Task.FromResult(new ResponseWithStatusCode(HttpStatusCode.BadRequest, null, null));
		}
	}
}
