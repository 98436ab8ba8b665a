/*
 * Wraps a DotNetZip archive behind IZipFile, either building a new archive in memory or reading an
 * existing one from disk. Entries are queued with AddFile or AddContent and written only when Save
 * runs; ExtractAll unpacks everything into a folder. Files added by path are not read at add time:
 * DotNetZip calls the open delegate during Save and then CloseFileStream to release each stream.
 * Dispose releases the underlying archive.
 */
using System;
using System.IO;
using System.Text;
using Ionic.Zlib;
using Ionic.Zip;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Desktop.Utils
{
    public class IonicZipFile : IZipFile
    {
        /// <summary>
        /// Either a new empty archive or one loaded from disk, depending on the constructor used.
        /// </summary>
        private readonly ZipFile zipFile;
        private readonly IFileManager fileManager;

        /// <summary>
        /// Creates a zip file based on the file manager.
        /// </summary>
        /// <param name="noCompression">If true, then files are added without compression.</param>
        public IonicZipFile(IFileManager fileManager, bool noCompression)
        {
            this.fileManager = fileManager;
            this.zipFile = new ZipFile();

            // Without this flag the archive keeps DotNetZip's default compression level.
            if (noCompression)
            {
                zipFile.CompressionLevel = CompressionLevel.None;
            }
        }

        public IonicZipFile(IFileManager fileManager, string zipFilePath)
        {
            this.fileManager = fileManager;
            // Loads an existing archive, typically for ExtractAll rather than for adding entries.
            zipFile = ZipFile.Read(zipFilePath);
        }

        public void Dispose()
        {
            zipFile.Dispose();
        }

        public void AddFile(string entryPath, string filePath)
        {
            // Existence and size are checked only here, yet the file is opened later during Save,
            // so it must still be readable at that point.
            if (!fileManager.FileExistsAndNotEmpty(filePath))
            {
                throw new FileNotFoundException(string.Format("{0} - File not exists or empty!", filePath));
            }

            // The stream is opened lazily through the file manager when the entry is written, and
            // CloseFileStream closes it right after.
            zipFile.AddEntry(entryPath, _ => fileManager.OpenFileRead(filePath), CloseFileStream);
        }

        public void AddContent(string entryPath, string content, Encoding encoding)
        {
            // Whitespace-only text such as "  " is rejected as well as null or empty.
            if (String.IsNullOrWhiteSpace(content))
            {
                throw new ArgumentException("Cannot add content to zipfile.");
            }

            zipFile.AddEntry(entryPath, content, encoding);
        }

        public void AddContent(string entryPath, byte[] content)
        {
            // Null and empty arrays are refused, as reported by the IsNullOrEmpty extension.
            if (content.IsNullOrEmpty())
            {
                throw new ArgumentException("Cannot add content to zipfile.");
            }

            zipFile.AddEntry(entryPath, content);
        }

        public void Save(string filePath)
        {
            zipFile.Save(filePath);
        }

        public bool ExtractAll(string destinationDir)
        {
            try
            {
                // Existing files in the destination are replaced without prompting.
                zipFile.ExtractAll(destinationDir, ExtractExistingFileAction.OverwriteSilently);
                return true;

            }
            catch(Exception)
            {
                // Every failure is reduced to false, so callers get no exception details.
                return false;
            }
        }

        /// <summary>
        /// DotNetZip calls this after writing a lazily opened entry; the null check covers an open
        /// delegate that produced no stream.
        /// </summary>
        private void CloseFileStream(string zipEntryName, Stream stream)
        {
            if (stream != null)
            {
                stream.Close();
            }
        }
    }
}
