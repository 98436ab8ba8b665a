/*
 * MEF-exported contract that takes input video and output image paths and asynchronously returns a
 * bool.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    [InheritedExport]
    public interface IThumbnailExtractor
    {
        Task<bool> ExtractThumbnailAsync(string inputVideo, string outputImage);
    }
}
