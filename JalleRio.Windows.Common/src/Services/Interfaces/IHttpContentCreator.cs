/*
 * MEF contract that turns an object of any type T into form-URL-encoded HttpContent.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Net.Http;

    [InheritedExport]
    public interface IHttpContentCreator
    {
        HttpContent CreateFormUrlEncodedContentFromObject<T>(T data);
    }
}
