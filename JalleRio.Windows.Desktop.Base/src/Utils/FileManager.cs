/*
 * Wraps System.IO file and folder operations behind IFileManager in two styles: most methods catch
 * every exception, log it through the structured logger and return false, null, 0 or an empty
 * list, while the WithExceptions methods let exceptions reach the caller. The write, copy and move
 * methods first create the destination folder, usually through CreateFolderWithExceptions. Folder
 * copies and moves, and one text write, run each step through a Polly retry policy with an
 * exponential delay. The two injected dependencies are set once in the constructor and never
 * change. One of them is used only to name the per-user settings folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Logging.Interfaces;
using Polly;
using System.Threading;
using JalleRio.Windows.Common.Interfaces;
using System.Reactive;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Security.Cryptography;

namespace JalleRio.Windows.Desktop.Utils
{
    public class FileManager : IFileManager
    {
        /// <summary>
        /// Serves as both the internal buffer size of the FileStreams opened for copying and the
        /// chunk size of each stream copy or read.
        /// </summary>
        const int DefaultCopyBufferSize = 81920;
        
        /// <summary>
        /// Receives every exception that the non-throwing methods catch, so these methods report
        /// failure only through their return values and this log.
        /// </summary>
        private readonly IStructuredLogging structuredLogging;
        /// <summary>
        /// Supplies the RootFolderName that is placed under the roaming ApplicationData folder in
        /// GetLorvinoUserSettingsPath.
        /// </summary>
        private readonly IStorageIdentifierProvider storageIdentifierProvider;

        public FileManager(IStructuredLogging structuredLogging, IStorageIdentifierProvider storageIdentifierProvider)
        {
            this.structuredLogging = structuredLogging;
            this.storageIdentifierProvider = storageIdentifierProvider;
        }

        /// <summary>
        /// Creates the folder that will hold path, not path itself: for "C:\a\b.txt" the folder
        /// created is "C:\a".
        /// </summary>
        public void CreateFolderForFileWithExceptions(string path)
        {
            var folderPath = Path.GetDirectoryName(path);
            CreateFolderWithExceptions(folderPath);
        }

        /// <summary>
        /// Directory.CreateDirectory also creates any missing parent folders, so one call builds a
        /// whole chain. Exceptions are not caught here, and the non-throwing callers rely on their
        /// own catch blocks for that.
        /// </summary>
        public void CreateFolderWithExceptions(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// A missing folder is a silent no-op. With recursive false, a folder that is not empty
        /// makes Directory.Delete throw, and that error is only logged.
        /// </summary>
        public void DeleteFolder(string path, bool recursive)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, recursive);
                }
            }
            catch (Exception e)
            {
                // The caller is not told about the failure; it can call DirectoryExists afterwards
                // to find out whether the folder is gone.
                structuredLogging.LogException(e);
            }
        }

        public void DeleteFolder(string path, bool recursive, ISet<string> filesToIgnore)
        {
            // With nothing to ignore, the folder itself is removed; otherwise path stays and only
            // its contents are deleted.
            if (filesToIgnore.Count == 0)
            {
                DeleteFolder(path, recursive);
            }
            else
            {
                try
                {
                    if (Directory.Exists(path))
                    {
                        // Files are deleted first so that the folders in the second pass can be
                        // judged by whether they still hold an ignored file.
                        foreach (var filePath in Directory.EnumerateFiles(path, "*.*", SearchOption.AllDirectories))
                        {
                            // Comparison is against full paths as returned by the enumeration,
                            // case-insensitively, so filesToIgnore must hold full paths in the
                            // same form.
                            if (!filesToIgnore.Contains(filePath, StringComparer.OrdinalIgnoreCase))
                            {
                                // DeleteFile logs its own failures, so one locked file does not
                                // stop the loop. Because DeleteFile is virtual, a derived class's
                                // override runs here too.
                                DeleteFile(filePath);
                            }
                        }

                        foreach (var folder in Directory.EnumerateDirectories(path, "*.*", SearchOption.AllDirectories))
                        {
                            // A folder is kept when any ignored path starts with its path; this is
                            // a plain prefix test, so "C:\a\bc\f" also keeps "C:\a\b".
                            if (!filesToIgnore.Any(ignoredFile => ignoredFile.StartsWith(folder, StringComparison.OrdinalIgnoreCase)))
                            {
                                // A removed folder's subfolders are still listed by the
                                // enumeration taken earlier; the inner DeleteFolder finds them
                                // gone and does nothing.
                                DeleteFolder(folder, true);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception from an enumeration stops the remaining deletions. Files and
                    // folders removed before it stay removed.
                    structuredLogging.LogException(e);
                }
            }
        }

        /// <summary>
        /// Only direct children are returned, as full paths built from the given path.
        /// </summary>
        public IEnumerable<string> GetSubFolders(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    // Enumeration is lazy; errors during iteration surface in the caller, not in
                    // this catch.
                    return Directory.EnumerateDirectories(path);
                }
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
            }

            // An empty array stands for both a missing folder and a failed enumeration.
            return new string[0];
        }

        /// <summary>
        /// Passes a filter that accepts every path, so the whole tree is copied.
        /// </summary>
        public bool CopyFolderContent(string from, string to)
        {
            return CopyFolderContent(from, to, _ => true);
        }

        /// <summary>
        /// A missing source returns false without logging. True means every directory and file was
        /// copied. On failure, whatever was copied before the exception stays at the target.
        /// </summary>
        public bool CopyFolderContent(string from, string to, Func<string, bool> filter)
        {
            if (!Directory.Exists(from))
            {
                return false;
            }

            try
            {
                // The retries inside this call can delay the result by several seconds before an
                // exception reaches the catch below.
                CopyFolderContentWithExceptions(from, to, filter);
                return true;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return false;
            }
        }

        public void CopyFolderContentWithExceptions(string from, string to)
        {
            CopyFolderContentWithExceptions(from, to, _ => true);
        }

        /// <summary>
        /// Target paths are built by swapping the from prefix for to. For example, from "C:\src",
        /// to "D:\dst" and source "C:\src\sub\f.txt" give "D:\dst\sub\f.txt". Exceptions propagate
        /// once the retries are used up.
        /// </summary>
        public void CopyFolderContentWithExceptions(string from, string to, Func<string, bool> filter)
        {
            // The root target is created even when the source holds nothing, so an empty source
            // still leaves an empty target folder.
            CreateFolderWithExceptions(to);

            // The filter is applied to full source paths, and directories are created before files
            // so that every copied file has its target folder.
            foreach (var dirPath in Directory.GetDirectories(from, "*", SearchOption.AllDirectories).Where(filter))
            {
                // The filter applies to directories as well as files, so a rejected directory is
                // not created at the target.
                HandleExceptionWithExponentialRetry<UnauthorizedAccessException>(5,
                    () => Directory.CreateDirectory(to + dirPath.Substring(from.Length)));
            }

            foreach (var filePath in Directory.GetFiles(from, "*.*", SearchOption.AllDirectories).Where(filter))
            {
                // Existing destination files are overwritten; an UnauthorizedAccessException is
                // retried up to five times, other exceptions fail at once.
                HandleExceptionWithExponentialRetry<UnauthorizedAccessException>(5,
                    () => File.Copy(filePath, to + filePath.Substring(from.Length), true));
            }
        }

        /// <summary>
        /// A missing source returns false without logging. File.Move with two arguments throws when
        /// the destination exists; that error is logged and false is returned.
        /// </summary>
        public bool MoveFile(string source, string destination)
        {
            if (!File.Exists(source))
            {
                return false;
            }

            try
            {
                var folderPath = Path.GetDirectoryName(destination);
                CreateFolderWithExceptions(folderPath);
                // A move within one volume only renames the entry. Across volumes, File.Move
                // copies the file and then deletes the source.
                File.Move(source, destination);

                return true;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return false;
            }
        }

        public bool MoveFile(string source, string destination, bool overwrite)
        {
            // With overwrite, the destination is deleted only when the source exists, so a
            // missing source leaves the destination in place.
            if (overwrite && FileExists(source) && FileExists(destination))
            {
                // If this delete fails, it is only logged, and the following move then fails on
                // the existing destination and returns false.
                DeleteFile(destination);
            }

            return MoveFile(source, destination);
        }

        /// <summary>
        /// Exceptions propagate. The destination is deleted before the source is checked, so if
        /// File.Move then fails, nothing is left at to.
        /// </summary>
        public void MoveFileWithExceptions(string from, string to, bool overwrite)
        {
            if (overwrite && FileExistsWithExceptions(to))
            {
                File.Delete(to);
            }

            var folderPath = Path.GetDirectoryName(to);
            CreateFolderWithExceptions(folderPath);
            // A missing source makes File.Move throw FileNotFoundException here.
            File.Move(from, to);
        }

        /// <summary>
        /// Returns false without logging when the source folder does not exist.
        /// </summary>
        public bool MoveFolder(string from, string to)
        {
            if (!Directory.Exists(from))
            {
                return false;
            }

            try
            {
                // Any existing target folder is deleted recursively first, so its contents are
                // lost even when the move then fails.
                if (Directory.Exists(to))
                {
                    Directory.Delete(to, true);
                }

                // Directory.Move cannot cross volumes; a target on another drive throws
                // IOException, which is logged, and false is returned after the target was already
                // deleted.
                Directory.Move(from, to);
                return true;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// Renames the last folder of a path in place. For example, "C:\data\logs\" with prefix
        /// "old_" becomes "C:\data\old_logs".
        /// </summary>
        public bool AddPrefixToFolderName(string folderPath, string prefix)
        {
            try
            {
                // Trailing backslashes are trimmed so that GetFileName returns the last folder
                // name instead of an empty string; a root such as "C:\" yields no parent and
                // returns false.
                var sourceFolderPath = folderPath.TrimEnd('\\');
                var folderName = Path.GetFileName(sourceFolderPath);
                var directoryName = Path.GetDirectoryName(sourceFolderPath);
                if (string.IsNullOrEmpty(folderName) || string.IsNullOrEmpty(directoryName))
                {
                    return false;
                }
                // The prefix is joined directly to the name with no separator, so the caller must
                // include any separator it wants, such as "old_".
                var destinationFolder = Path.Combine(directoryName, $"{prefix}{folderName}");
                // The untrimmed folderPath is moved; the trimmed form is used only to work out the
                // new name. A target that already exists makes Directory.Move throw, and false is
                // returned.
                Directory.Move(folderPath, destinationFolder);
                return true;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// Moves files one by one into a copy of the folder tree. Source folders are never deleted,
        /// so the emptied tree stays at from.
        /// </summary>
        public bool MoveFolderContent(string from, string to)
        {
            if (!Directory.Exists(from))
            {
                return false;
            }

            try
            {
                CreateFolderWithExceptions(to);

                // The whole list of directories is read before any change, and all target
                // directories are created before any file moves.
                foreach (var fromSubDirPath in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                {
                    // This uses four retries, not the five used by the copy, so the longest wait
                    // is about 3 s.
                    HandleExceptionWithExponentialRetry<UnauthorizedAccessException>(4,
                        () => Directory.CreateDirectory(to + fromSubDirPath.Substring(from.Length)));
                }

                foreach (var fromFilePath in Directory.GetFiles(from, "*.*", SearchOption.AllDirectories))
                {
                    // The same prefix swap as the copy: from "C:\a" to "D:\b" maps "C:\a\x\y.txt"
                    // to "D:\b\x\y.txt".
                    var toFilePath = to + fromFilePath.Substring(from.Length);

                    HandleExceptionWithExponentialRetry<UnauthorizedAccessException>(4,
                        () =>
                        {
                            // The existing target file is deleted before the move because
                            // File.Move fails when the destination exists; both steps repeat
                            // together on each retry.
                            File.Delete(toFilePath);
                            File.Move(fromFilePath, toFilePath);
                        });

                }

                // True only when every file moved. If a move fails after its retries, the files
                // moved before it stay at the target and the rest stay at the source.
                return true;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// File.WriteAllText replaces any existing content and writes UTF-8 text. Failures are only
        /// logged, so the caller cannot tell that the write did not happen.
        /// </summary>
        public void WriteTextFile(string filePath, string content)
        {
            try
            {
                var folderPath = Path.GetDirectoryName(filePath);
                CreateFolderWithExceptions(folderPath);
                File.WriteAllText(filePath, content);
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
            }
        }

        /// <summary>
        /// Here path is the folder and fileName the name inside it. Errors are logged and not
        /// returned.
        /// </summary>
        public void WriteTextFile(string path, string fileName, string content)
        {
            try
            {
                WriteTextFileWithExceptions(path, fileName, content);
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
            }
        }

        /// <summary>
        /// retryCount counts retries, so up to retryCount + 1 writes are attempted. With retryCount
        /// 3 the waits are 200, 400 and 800 ms.
        /// </summary>
        public bool WriteTextFileWithExponentialRetry(string path, string fileName, string content, int retryCount)
        {
            try
            {
                // Every exception type is retried here, including argument errors, so bad input
                // still waits through all retries before false is returned.
                HandleExceptionWithExponentialRetry<Exception>(retryCount, () => { WriteTextFileWithExceptions(path, fileName, content); });
                return true;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// The folder is created before the combined path is written. The file is replaced when it
        /// exists, and exceptions propagate.
        /// </summary>
        public void WriteTextFileWithExceptions(string path, string fileName, string content)
        {
            CreateFolderWithExceptions(path);
            File.WriteAllText(Path.Combine(path, fileName), content);
        }

        /// <summary>
        /// Returns false after logging when the folder cannot be created or the write fails.
        /// </summary>
        public async Task<bool> WriteTextFileAsync(string filePath, string content)
        {
            try
            {
                await WriteTextFileWithExceptionsAsync(filePath, content);
                return true;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return false;
            }
        }

        public async Task<bool> WriteTextFileAsync(string path, string fileName, string content)
        {
            try
            {
                // Path.Combine returns fileName unchanged when fileName is rooted, so a full path
                // in fileName ignores path.
                var filePath = Path.Combine(path, fileName);

                await WriteTextFileWithExceptionsAsync(filePath, content);
                return true;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// File.CreateText truncates an existing file and writes UTF-8. Disposing the writer at the
        /// end of the using block flushes the buffered text.
        /// </summary>
        public async Task WriteTextFileWithExceptionsAsync(string filePath, string content)
        {
            var folderPath = Path.GetDirectoryName(filePath);
            CreateFolderWithExceptions(folderPath);
            // The folder is created and the file opened synchronously; only the text write is
            // awaited.
            using (var sourceStream = File.CreateText(filePath))
            {
                await sourceStream.WriteAsync(content);
            }
        }

        /// <summary>
        /// File.Create truncates any existing file, so the bytes replace the old content. A null
        /// array throws, and that is logged as a failure.
        /// </summary>
        public bool WriteFile(string filePath, byte[] bytes)
        {
            try
            {
                var folderPath = Path.GetDirectoryName(filePath);
                CreateFolderWithExceptions(folderPath);

                using (var fileStream = File.Create(filePath))
                {
                    fileStream.Write(bytes, 0, bytes.Length);
                }

                return true;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// This is the same as WriteFile, except that the byte write is awaited; the folder and
        /// file are still created synchronously.
        /// </summary>
        public async Task<bool> WriteFileAsync(string filePath, byte[] bytes)
        {
            try
            {
                var folderPath = Path.GetDirectoryName(filePath);
                CreateFolderWithExceptions(folderPath);

                using (var sourceStream = File.Create(filePath))
                {
                    await sourceStream.WriteAsync(bytes, 0, bytes.Length);
                }

                return true;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// path is the folder, created before the file. Unlike the single-path overload, the folder
        /// comes straight from the argument rather than from Path.GetDirectoryName.
        /// </summary>
        public async Task<bool> WriteFileAsync(string path, string fileName, byte[] bytes)
        {
            try
            {
                CreateFolderWithExceptions(path);
                var outputFile = Path.Combine(path, fileName);

                using (var sourceStream = File.Create(outputFile))
                {
                    await sourceStream.WriteAsync(bytes, 0, bytes.Length);
                }

                return true;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// Passes CancellationToken.None, so this copy cannot be cancelled.
        /// </summary>
        public async Task WriteFileWithExceptionsAsync(string filePath, Stream downloadStream)
        {
            await WriteFileWithExceptionsAsync(filePath, downloadStream, CancellationToken.None);
        }

        /// <summary>
        /// The copy starts at the stream's current position. The stream is not disposed here and
        /// stays owned by the caller, while the file stream is closed before the task completes.
        /// </summary>
        public async Task WriteFileWithExceptionsAsync(string filePath, Stream downloadStream, CancellationToken token)
        {
            var folderPath = Path.GetDirectoryName(filePath);
            CreateFolderWithExceptions(folderPath);

            using (var fileStream = File.Create(filePath))
            {
                // The copy uses the 81920-byte buffer; the token stops the copy, leaving the
                // partial file in place.
                await downloadStream.CopyToAsync(fileStream, DefaultCopyBufferSize, token);
            }
        }

        /// <summary>
        /// Lines are split on line breaks, and the line breaks are not included in the returned
        /// strings.
        /// </summary>
        public string[] ReadTextFileAllLines(string filePath)
        {
            try
            {
                // Null means the file is missing or unreadable, as distinct from an empty array
                // for an empty file.
                return File.Exists(filePath) ? File.ReadAllLines(filePath) : null;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// The caller owns the returned stream and must dispose it. An existing file is truncated
        /// to zero length.
        /// </summary>
        public Stream CreateFileWithExceptions(string filePath)
        {
            var folderPath = Path.GetDirectoryName(filePath);
            CreateFolderWithExceptions(folderPath);
            return File.Create(filePath);
        }

        /// <summary>
        /// The caller must dispose the returned stream. Other readers can still open the file,
        /// because OpenRead shares it for reading.
        /// </summary>
        public Stream OpenFileRead(string filePath)
        {
            try
            {
                return File.Exists(filePath) ? File.OpenRead(filePath) : null;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Null covers both a missing file and an open that fails, including one blocked because
        /// another process already holds the file.
        /// </summary>
        public Stream OpenFileExclusively(string filePath)
        {
            try
            {
                // OpenOrCreate never creates here because existence is checked first;
                // FileShare.None makes other opens fail while this stream is held.
                return File.Exists(filePath) ? File.Open(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None) : null;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Does the reading for ReadTextFile and ReadTextFileWithExponentialRetry and does not
        /// catch. A missing file gives null, while a file that exists but is empty gives an empty
        /// string.
        /// </summary>
        string ReadTextFileWithExceptions(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            return File.ReadAllText(filePath);
        }

        /// <summary>
        /// Null covers both a missing file and a read error; only the read error is logged.
        /// </summary>
        public string ReadTextFile(string filePath)
        {
            try
            {
                return ReadTextFileWithExceptions(filePath);
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// With Exception as the handled type, any read error such as a sharing violation is
        /// retried retryCount times before null is returned.
        /// </summary>
        public string ReadTextFileWithExponentialRetry(string filePath, int retryCount)
        {
            try
            {
                // A missing file returns null without throwing, so it is never retried.
                return HandleExceptionWithExponentialRetry<Exception, string>(retryCount, () => ReadTextFileWithExceptions(filePath));
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Only the top folder is searched. A missing folder and a failed search both give an empty
        /// array, and only the failure is logged.
        /// </summary>
        public string[] GetFiles(string path, string searchPattern)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    return Directory.GetFiles(path, searchPattern); ;
                }
            }
            catch (Exception exception)
            {
                structuredLogging.LogException(exception);
            }

            return new string[0];
        }

        /// <summary>
        /// Directory.GetFiles collects the full list before returning. Unlike GetSubFolders, errors
        /// met while walking the tree are therefore caught and logged here.
        /// </summary>
        public IEnumerable<string> GetFilesRecursively(string path, string searchPattern)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    return Enumerable.Empty<string>();
                }

                return Directory.GetFiles(path, searchPattern, SearchOption.AllDirectories);
            }
            catch (Exception exception)
            {
                structuredLogging.LogException(exception);
                return Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// File.GetCreationTime returns local time. Null stands for both a missing file and an
        /// error.
        /// </summary>
        public DateTime? GetFileCreationTime(string path)
        {
            try
            {
                return File.Exists(path) ? (DateTime?)File.GetCreationTime(path) : null;
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// File.Delete does nothing for a missing file. Errors such as a locked or read-only file
        /// are logged and not rethrown.
        /// </summary>
        public virtual void DeleteFile(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
            }
        }

        /// <summary>
        /// Nothing is caught here, so an error while creating the folder reaches the caller.
        /// </summary>
        public string GetLorvinoUserSettingsPath()
        {
            // CreateDirectory returns the existing folder when present, so each call makes sure
            // the settings folder exists and returns its full path.
            return Directory.CreateDirectory(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                storageIdentifierProvider.RootFolderName)).FullName;
        }

        /// <summary>
        /// Null stands for both a missing file and a read error. An empty file gives an empty
        /// array.
        /// </summary>
        public byte[] ReadAllBytes(string path)
        {
            try
            {
                return File.Exists(path) ? File.ReadAllBytes(path) : null;
            }
            catch (Exception exception)
            {
                structuredLogging.LogException(exception);
                return null;
            }
        }

        /// <summary>
        /// Reads from the stream's current position to its end and does not catch. The input stream
        /// is left open for the caller to dispose.
        /// </summary>
        public byte[] ReadAllBytes(Stream inputStream)
        {
            using (var ms = new MemoryStream())
            {
                inputStream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Combines the folder and name before checking. An invalid combination is caught and
        /// logged, and false is returned.
        /// </summary>
        public bool FileExists(string path, string fileName)
        {
            try
            {
                return File.Exists(Path.Combine(path, fileName));
            }
            catch (Exception exception)
            {
                structuredLogging.LogException(exception);
                return false;
            }
        }

        public bool FileExists(string filePath)
        {
            try
            {
                return File.Exists(filePath);
            }
            catch (Exception exception)
            {
                structuredLogging.LogException(exception);
                return false;
            }
        }

        /// <summary>
        /// File.Exists itself returns false rather than throwing for most bad paths, so this
        /// differs from FileExists mainly in not logging.
        /// </summary>
        public bool FileExistsWithExceptions(string filePath)
        {
            return File.Exists(filePath);
        }

        /// <summary>
        /// Returns false when the path exists but is a file rather than a folder.
        /// </summary>
        public bool DirectoryExists(string path)
        {
            try
            {
                return Directory.Exists(path);
            }
            catch (Exception exception)
            {
                structuredLogging.LogException(exception);
                return false;
            }
        }

        /// <summary>
        /// FileInfo.Length throws for a missing file, so 0 stands for both a missing file and an
        /// empty one.
        /// </summary>
        public long GetFileSize(string path, string fileName)
        {
            try
            {
                return new FileInfo(Path.Combine(path, fileName)).Length;
            }
            catch (Exception exception)
            {
                structuredLogging.LogException(exception);
                return 0;
            }
        }

        public long GetFileSize(string filePath)
        {
            try
            {
                return new FileInfo(filePath).Length;
            }
            catch (Exception exception)
            {
                structuredLogging.LogException(exception);
                return 0;
            }
        }

        /// <summary>
        /// By default an existing destination is not overwritten: File.Copy throws, the error is
        /// logged and false is returned.
        /// </summary>
        public bool CopyFile(string sourceFilePath, string destinationFilePath, bool enableOverwrite = false)
        {
            try
            {
                if (!File.Exists(sourceFilePath))
                {
                    return false;
                }

                var folderPath = Path.GetDirectoryName(destinationFilePath);
                CreateFolderWithExceptions(folderPath);
                File.Copy(sourceFilePath, destinationFilePath, enableOverwrite);
                return true;
            }
            catch (Exception exception)
            {
                structuredLogging.LogException(exception);
                return false;
            }
        }

        /// <summary>
        /// FileMode.CreateNew throws when the destination exists, so this copy never overwrites.
        /// When the copy is cancelled, the partly written destination file stays.
        /// </summary>
        public async Task CopyFileWithExceptionsAsync(string sourceFilePath, string destinationFilePath, CancellationToken cancellationToken)
        {
            var folderPath = Path.GetDirectoryName(destinationFilePath);
            CreateFolderWithExceptions(folderPath);

            // SequentialScan hints at a single front-to-back read, and Asynchronous lets the
            // awaited reads and writes use overlapped I/O.
            var options = FileOptions.Asynchronous | FileOptions.SequentialScan;

            using (var sourceStream = new FileStream(
                sourceFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, DefaultCopyBufferSize, options))
            using (var destinationStream = new FileStream(
                destinationFilePath, FileMode.CreateNew, FileAccess.Write, FileShare.None, DefaultCopyBufferSize, options))
            {
                // ConfigureAwait(false) lets the rest of the method run without returning to the
                // caller's synchronization context.
                await sourceStream.CopyToAsync(destinationStream, DefaultCopyBufferSize, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Only OnNext is called on the observer: OnCompleted and OnError are never called here.
        /// Failures and cancellation surface as exceptions from the task.
        /// </summary>
        public async Task CopyFileWithExceptionsAsync(string sourceFilePath, string destinationFilePath, CancellationToken cancellationToken, IObserver<double> progressObserver)
        {
            var folderPath = Path.GetDirectoryName(destinationFilePath);
            CreateFolderWithExceptions(folderPath);

            var options = FileOptions.Asynchronous | FileOptions.SequentialScan;

            using (var sourceStream = new FileStream(
                sourceFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, DefaultCopyBufferSize, options))
            using (var destinationStream = new FileStream(
                destinationFilePath, FileMode.CreateNew, FileAccess.Write, FileShare.None, DefaultCopyBufferSize, options))
            {
                // A zero-length source never enters the loop, so no progress is reported and no
                // division by zero takes place.
                var length = sourceStream.Length;
                // A read can return fewer bytes than the buffer holds, so the write below uses
                // bytesRead, not the buffer length.
                var buffer = new byte[DefaultCopyBufferSize];
                // Kept as a double so that the division below gives a fraction instead of integer
                // division truncating it to 0.
                double totalBytesRead = 0;

                int bytesRead;
                while ((bytesRead = await sourceStream.ReadAsync(buffer, 0, DefaultCopyBufferSize, cancellationToken).ConfigureAwait(false)) > 0)
                {
                    // ReadAsync already takes the token; this check also stops a copy between a
                    // read and its write.
                    cancellationToken.ThrowIfCancellationRequested();

                    await destinationStream.WriteAsync(buffer, 0, bytesRead).ConfigureAwait(false);

                    totalBytesRead += bytesRead;
                    // Progress is a percentage: 40960 bytes read from a 163840-byte file reports
                    // 25.
                    progressObserver.OnNext(((totalBytesRead / length) * 100));
                }
            }
        }

        /// <summary>
        /// Returns path unchanged when no file exists there. A folder with the candidate name does
        /// not count as taken, because only File.Exists is checked.
        /// </summary>
        public string GetUniqueFileName(string path)
        {
            try 
            {
                var parentFolderPath = Path.GetDirectoryName(path);
                var fileName = Path.GetFileNameWithoutExtension(path);
                var extension = Path.GetExtension(path);

                var uniquePath = path;
                int number = 1;

                // The name is only free when checked; another writer can take it before the caller
                // creates the file.
                while (File.Exists(uniquePath))
                {
                    // Numbering starts at 1 and increases until a free name is found: "a.txt"
                    // becomes "a_1.txt", then "a_2.txt".
                    uniquePath = Path.Combine(parentFolderPath, fileName + "_" + (number++) + extension);
                }

                return uniquePath;
            }
            catch (Exception e)
            {
                // Null is returned when the path cannot be split, for example because of invalid
                // characters.
                structuredLogging.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// FileExists also swallows its errors, so this catch only guards against anything not
        /// already caught.
        /// </summary>
        public bool FileExistsAndNotEmpty(string filePath)
        {
            try 
            {
                // GetFileSize returns 0 on error, so an unreadable file counts as empty.
                return this.FileExists(filePath) && this.GetFileSize(filePath) > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Errors are swallowed without logging, and null is returned.
        /// </summary>
        public string GetFileName(string path)
        {
            try
            {
                return Path.GetFileName(path);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A relative path is resolved against the process's current directory; invalid paths
        /// throw.
        /// </summary>
        public string GetFullPathWithExceptions(string filePath)
        {
            return Path.GetFullPath(filePath);
        }

        /// <summary>
        /// Exceptions from Path.Combine, such as a null argument, give false without logging.
        /// </summary>
        public bool FileExistsAndNotEmpty(string path, string fileName)
        {
            try
            {
                var filePath = Path.Combine(path, fileName);
                return FileExistsAndNotEmpty(filePath);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Path.GetTempPath ends with a separator, so the test matches only files at or under the
        /// temp folder, including its subfolders.
        /// </summary>
        public bool IsFileInTempFolder(string filePath)
        {
            try 
            {
                var tempFolder = Path.GetTempPath();
                // A plain prefix test on the path string; relative paths or paths using other
                // separators are not matched.
                return !string.IsNullOrEmpty(tempFolder) && filePath.StartsWith(tempFolder, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception e)
            {
                structuredLogging.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// A null or empty path returns null without touching the disk. Errors during hashing are
        /// not caught and reach the caller.
        /// </summary>
        public string CalculateFileMD5Hash(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            using (var md5 = MD5.Create())
            {                
                // OpenFileRead returns null for a missing or unreadable file, and null is then
                // returned without hashing.
                using (var stream = OpenFileRead(filePath))
                {
                    if (stream == null)
                    {
                        return null;
                    }

                    // ComputeHash reads the stream to its end; the hash bytes are then turned into
                    // a string by HashExtensions.
                    return HashExtensions.ToHashString(md5.ComputeHash(stream));
                }
            }
        }

        /// <summary>
        /// Path.GetTempFileName creates an empty file and returns its path, so each call leaves a
        /// file in the temp folder. Failures give null without logging.
        /// </summary>
        public string GetTempFileName()
        {
            try
            {
                return Path.GetTempFileName();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// With retryCount 0 the action runs once and any T is rethrown at once. The wait blocks
        /// the calling thread.
        /// </summary>
        private void HandleExceptionWithExponentialRetry<T>(int retryCount, Action action)
            where T : Exception
        {
            // Only exceptions of type T are retried; any other type propagates on the first
            // failure, and after retryCount retries the last T is rethrown to the caller.
            Policy
            .Handle<T>()
            .WaitAndRetry(retryCount, retryAttempt => GetExponentialDelay(retryAttempt))
            .Execute(action);
        }

        /// <summary>
        /// The retry in ReadTextFileWithExponentialRetry uses this overload so that it can return
        /// the text that was read.
        /// </summary>
        private TResult HandleExceptionWithExponentialRetry<TException, TResult>(int retryCount, Func<TResult> function)
            where TException : Exception
        {
            // Same policy as the Action overload, returning the function's result from whichever
            // attempt first succeeds.
            return Policy
            .Handle<TException>()
            .WaitAndRetry(retryCount, retryAttempt => GetExponentialDelay(retryAttempt))
            .Execute(() => function());
        }

        /// <summary>
        /// retryAttempt is 1 for the first retry, so the formula 100 × 2^n starts at 200 ms and not
        /// at 100 ms.
        /// </summary>
        private TimeSpan GetExponentialDelay(int retryAttempt)
        {
            // Delay doubles from 200 ms: attempt 1 waits 200 ms, 2 waits 400 ms, 3 waits 800 ms, 4
            // waits 1.6 s, 5 waits 3.2 s, so five retries add about 6.2 s before the last
            // exception escapes.
            return TimeSpan.FromMilliseconds(100 * Math.Pow(2, retryAttempt));
        }
    }
}
