/*
 * MEF contract for passing requests on to a URL, with a chosen HttpMethod and an optional JSON
 * string body, or without authorization. Each call returns the response together with its status
 * code.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Net.Http;
    using System.Threading.Tasks;

    using Models;

    [InheritedExport]
    public interface IForwardService
    {
        Task<ResponseWithStatusCode> ForwardWithJsonDataAsync(string url, string data, HttpMethod method);

        Task<ResponseWithStatusCode> GetResponseAsync(string url, HttpMethod method);

        Task<ResponseWithStatusCode> GetResponseWithoutAuthAsync(string url);
    }
}
