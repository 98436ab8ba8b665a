namespace JalleRio.Windows.Common.Interfaces
{
    /// <summary>
    /// Represents a manager, which is capable of reading and caching files' bytes.
    /// Files are cached purely as byte-arrays.
    /// </summary>
    public interface ICachingFileManager
    {
        /// <summary>
        /// Retrieves a cached file from the cache or reads it from disk, if no cache found.
        /// </summary>
        /// <param name="fullFilePath">The full absolute or virtual path of the file, beginning with the root.</param>
        /// <returns>The file's bytes.</returns>
        byte[] CacheFile(string fullFilePath);

        /// <summary>
        /// Indexes (and not cache) all files and subfolders below the topmost level matching the selected extensions.
        /// </summary>
        /// <param name="folderPath">The folder, where caching should be performed in.</param>
        /// <param name="allDirectories">Specifies wether all folders should to be recursively searched from the specified top directory.</param>
        /// <param name="extensions">Custom extensions to be cached; empty = all.</param>
        void CacheFilesInFolder(string folderPath, bool allDirectories, params string[] extensions);

        /// <summary>
        /// Reads all file bytes. This method bypasses caching.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>The file's bytes.</returns>
        byte[] ReadAllBytes(string filePath);
    }
}
