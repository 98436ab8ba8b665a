/*
 * MEF-exported contract for fetching fonts. One method takes no input and reports a bool. Two
 * overloads take font file names and return a DownloadMissingFontsResult, and one of them also
 * accepts a CancellationToken.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Font;

namespace JalleRio.Windows.Core.Interfaces.Font
{
    [InheritedExport]
    public interface IFontUpdater
    {
        Task<bool> DownloadMissingFontsFromFontInformationAsync();
        Task<DownloadMissingFontsResult> DownloadMissingFontsAsync(IEnumerable<string> fontFileNames);
        Task<DownloadMissingFontsResult> DownloadMissingFontsAsync(IEnumerable<string> fontFileNames, CancellationToken cancellationToken);
    }
}
