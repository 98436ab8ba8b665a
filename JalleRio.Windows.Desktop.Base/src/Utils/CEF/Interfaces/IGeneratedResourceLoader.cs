/*
 * MEF-exported IResourceHandler that also loads and copies resources for a media entity and Lid,
 * returning bytes asynchronously.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    [InheritedExport]
    public interface IGeneratedResourceLoader : IResourceHandler
    {
        Task<byte[]> LoadAndCopyResources(MediaEntity mediaEntity, Lid lid);
    }
}
