/*
 * MEF-exported archiving contract. One call adds a source directory to an archive of a given
 * ArchiveType. The other returns a CreateSfxResult for a 7z path and an exe path.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    [InheritedExport]
    public interface ISevenZipManager
    {
        Task<SevenZipResult> AddFilesToArchiveAsync(string sourceDirectory, string archivePath, ArchiveType archiveType);
        Task<CreateSfxResult> CreateSfxFromSevenZipAsync(string sevenZipPath, string exePath);
    }
}
