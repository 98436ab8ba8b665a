/*
 * MEF-exported contract for the file system work the application needs: creating, copying, moving
 * and deleting folders and files, reading and writing text and bytes, checking for files and
 * hashing them. Many operations come in two forms: one returns a bool or Task<bool> result, and a
 * ...WithExceptions form returns void, a Task, a Stream or a value instead. The async overloads
 * return Tasks. The stream and copy overloads also take CancellationTokens, so long transfers can
 * be awaited and cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Windows.Common.Interfaces.IO
{
    [InheritedExport]
    public interface IFileManager
    {
        /// <summary>
        /// Takes a file path, unlike CreateFolderWithExceptions below, which takes the folder path
        /// itself.
        /// </summary>
        void CreateFolderForFileWithExceptions(string path);

        void CreateFolderWithExceptions(string path);

        void DeleteFolder(string path, bool recursive);

        /// <summary>
        /// filesToIgnore is an ISet, so duplicate names collapse to a single entry.
        /// </summary>
        void DeleteFolder(string path, bool recursive, ISet<string> filesToIgnore);

        bool CopyFolderContent(string from, string to);

        /// <summary>
        /// The filter is a predicate on strings. It decides which items the bool-returning copy
        /// handles.
        /// </summary>
        bool CopyFolderContent(string from, string to, Func<string, bool> filter);

        void CopyFolderContentWithExceptions(string from, string to);

        void CopyFolderContentWithExceptions(string from, string to, Func<string, bool> filter);

        bool MoveFile(string from, string to);

        bool MoveFile(string from, string to, bool overwrite);

        void MoveFileWithExceptions(string from, string to, bool overwrite);

        bool MoveFolder(string from, string to);

        bool AddPrefixToFolderName(string folderPath, string prefix);

        bool MoveFolderContent(string from, string to);

        IEnumerable<string> GetSubFolders(string path);

        void WriteTextFile(string filePath, string content);

        void WriteTextFile(string path, string fileName, string content);

        /// <summary>
        /// retryCount is passed by the caller and is not capped by the signature, so its effect
        /// depends on the implementation.
        /// </summary>
        bool WriteTextFileWithExponentialRetry(string path, string fileName, string content, int retryCount);

        void WriteTextFileWithExceptions(string path, string fileName, string content);

        Task<bool> WriteTextFileAsync(string filePath, string content);

        Task<bool> WriteTextFileAsync(string path, string fileName, string content);

        Task WriteTextFileWithExceptionsAsync(string filePath, string content);

        bool WriteFile(string filePath, byte[] bytes);

        Task<bool> WriteFileAsync(string filePath, byte[] bytes);

        Task<bool> WriteFileAsync(string path, string fileName, byte[] bytes);

        /// <summary>
        /// Writes from a caller-supplied Stream rather than a byte array, so large downloads need
        /// not be held in memory first.
        /// </summary>
        Task WriteFileWithExceptionsAsync(string filePath, Stream downloadStream);

        Task WriteFileWithExceptionsAsync(string filePath, Stream downloadStream, CancellationToken token);

        Stream CreateFileWithExceptions(string filePath);

        /// <summary>
        /// Returns a Stream rather than content, so the caller decides how much to read.
        /// </summary>
        Stream  OpenFileRead(string filePath);
        Stream OpenFileExclusively(string filePath);
        string[] ReadTextFileAllLines(string filePath);
        string ReadTextFile(string filePath);
        string ReadTextFileWithExponentialRetry(string filePath, int retryCount);

        string[] GetFiles(string path, string searchPattern);

        IEnumerable<string> GetFilesRecursively(string path, string searchPattern);

        /// <summary>
        /// The DateTime is nullable, so an implementation can report "no time" without throwing.
        /// </summary>
        DateTime? GetFileCreationTime(string path);

        void DeleteFile(string path);

        string GetLorvinoUserSettingsPath();

        byte[] ReadAllBytes(string path);

        /// <summary>
        /// This overload reads from an already open Stream instead of a path.
        /// </summary>
        byte[] ReadAllBytes(Stream inputStream);

        bool FileExists(string path, string fileName);

        bool FileExists(string filePath);

        bool FileExistsWithExceptions(string filePath);

        bool DirectoryExists(string path);

        long GetFileSize(string path, string fileName);

        long GetFileSize(string filePath);

        /// <summary>
        /// enableOverwrite defaults to false. Calls made through this interface take the default
        /// declared here, not one declared on the implementing class.
        /// </summary>
        bool CopyFile(string sourceFilePath, string destinationFilePath, bool enableOverwrite = false);

        Task CopyFileWithExceptionsAsync(string sourceFilePath, string destinationFilePath, CancellationToken cancellationToken);

        /// <summary>
        /// This overload adds an IObserver&lt;double&gt; so the copy can report numeric progress
        /// while it runs.
        /// </summary>
        Task CopyFileWithExceptionsAsync(string sourceFilePath, string destinationFilePath, CancellationToken cancellationToken, IObserver<double> progressObserver);

        string GetUniqueFileName(string filePath);

        /// <summary>
        /// This overload takes a folder and a file name separately; the single-path form follows.
        /// </summary>
        bool FileExistsAndNotEmpty(string fontsFolderPath, string fontName);

        bool FileExistsAndNotEmpty(string filePath);

        string GetFileName(string path);

        string GetFullPathWithExceptions(string filePath);

        bool IsFileInTempFolder(string filePath);

        string CalculateFileMD5Hash(string filePath);

        string GetTempFileName();
    }
}
