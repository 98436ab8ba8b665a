/*
 * Disposable zip archive contract. It adds entries from files, text or bytes, then saves the
 * archive to a path, or extracts all entries to a directory.
 */
using System;
using System.Text;

namespace JalleRio.Windows.Common.Interfaces
{
    public interface IZipFile : IDisposable
    {
        void AddFile(string entryPath, string filePath);

        /// <summary>
        /// Text content needs an explicit Encoding. The byte overload stores content as given.
        /// </summary>
        void AddContent(string entryPath, string content, Encoding encoding);

        void AddContent(string entryPath, byte[] content);

        void Save(string filePath);

        /// <summary>
        /// Extraction reports success as a bool, while Save returns nothing.
        /// </summary>
        bool ExtractAll(string destinationDir);
    }
}
