/*
 * MEF-exported font loading contract with one synchronous URL check and two async loaders, each
 * returning the font as raw bytes.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core;

namespace JalleRio.Windows.Core.Interfaces.Font
{
    [InheritedExport]
    public interface IFontLoader
    {
        bool IsNormalFontUrl(string url);
        Task<byte[]> LoadNormalFont(string remoteFontUrl);
        Task<byte[]> LoadFlashUiFont(string remoteFontUrl);
    }
}
