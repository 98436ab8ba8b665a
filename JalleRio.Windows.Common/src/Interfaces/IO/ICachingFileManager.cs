/*
 * MEF-exported contract for caching file bytes, one file or a folder's files filtered by
 * extension, and reading bytes back.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Common.Interfaces.IO
{
    [InheritedExport]
    public interface ICachingFileManager
    {
        byte[] CacheFile(string fullFilePath);

        /// <summary>
        /// The extensions are passed as params, so callers can list any number of them inline.
        /// allDirectories chooses whether subfolders are included.
        /// </summary>
        void CacheFilesInFolder(string folderPath, bool allDirectories, params string[] extensions);

        byte[] ReadAllBytes(string filePath);
    }
}
