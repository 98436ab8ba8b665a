/*
 * MEF-exported IResourceHandler that also loads a media asset's bytes by URI, asynchronously.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    [InheritedExport]
    public interface ILorvinoMediaLoader : IResourceHandler
    {
        Task<byte[]> LoadMediaAsset(string uri);
    }
}
