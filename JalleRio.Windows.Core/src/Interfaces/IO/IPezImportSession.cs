/*
 * A single import run; the flag says whether to ignore missing media, and the result carries
 * success or an error.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    public interface IPezImportSession
    {
        Task<PezFileImportResult> ImportPezFile(bool ignoreMissingMedia);
    }
}
