/*
 * File and folder operations behind an interface so callers can use them through a replaceable
 * implementation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System;

namespace JalleRio.Windows.Common.Interfaces
{
	/// <summary>
	/// Many operations come in pairs: one returns bool or Task&lt;bool&gt; to report the outcome,
	/// and a WithExceptions counterpart returns void, Task or a value. The contract alone does not
	/// state how failures reach the caller, so check the implementation before switching from one
	/// variant to the other. Overloads taking path and fileName mirror overloads that take one full
	/// file path.
	/// </summary>
	public interface IFileManager
	{
		void CreateFolderWithExceptions(string path);
		void DeleteFolder(string path, bool recursive);
		bool CopyFolderContent(string from, string to);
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
		void WriteTextFileWithExceptions(string path, string fileName, string content);
		Task<bool> WriteTextFileAsync(string filePath, string content);
		Task<bool> WriteTextFileAsync(string path, string fileName, string content);
		Task WriteTextFileWithExceptionsAsync(string filePath, string content);
		bool WriteFile(string filePath, byte[] bytes);
		Task<bool> WriteFileAsync(string filePath, byte[] bytes);
		Task<bool> WriteFileAsync(string path, string fileName, byte[] bytes);
		Task WriteFileWithExceptionsAsync(string filePath, Stream downloadStream);
		/// <summary>
		/// The returned Stream is IDisposable, so the caller owns it and must dispose it, which
		/// also holds for OpenFileRead and OpenFileExclusively.
		/// </summary>
		Stream CreateFileWithExceptions(string filePath);
		Stream OpenFileRead(string filePath);
		Stream OpenFileExclusively(string filePath);
		string[] ReadTextFileAllLines(string filePath);
		string ReadTextFile(string filePath);
		/// <summary>
		/// Returns text in batches sized by maxSize, with insertBetweenLines placed between joined
		/// lines.
		/// </summary>
		IEnumerable<string> ReadBatchesFromFile(string filePath, string insertBetweenLines, int maxSize);
		List<string> GetFiles(string path, string searchPattern);
		IEnumerable<string> GetFilesRecursively(string path, string searchPattern);
		/// <summary>
		/// Nullable return, so callers must handle the case where no time is given.
		/// </summary>
		DateTime? GetFileCreationTime(string path);
		void DeleteFile(string path);
		string GetLorvinoUserSettingsPath();
		byte[] ReadAllBytes(string path);
		byte[] ReadAllBytes(Stream inputStream);
		bool FileExists(string path, string fileName);
		bool FileExists(string filePath);
		bool FileExistsWithExceptions(string filePath);
		bool DirectoryExists(string path);
		long GetFileSize(string path, string fileName);
		long GetFileSize(string filePath);
		/// <summary>
		/// Overwriting is off unless the caller passes true.
		/// </summary>
		bool CopyFile(string sourceFilePath, string destinationFilePath, bool enableOverwrite = false);
		string GetUniqueFileName(string filePath);
		bool FileExistsAndNotEmpty(string fontsFolderPath, string fontName);
		bool FileExistsAndNotEmpty(string filePath);
		string GetFileName(string path);
		string GetFullPathWithExceptions(string filePath);
		bool IsFileInTempFolder(string filePath);
	}
}
