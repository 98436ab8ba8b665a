/*
 * File access that takes exclusive locks, for callers that may touch the same text file at once.
 */
using System;
using System.Threading.Tasks;

namespace JalleRio.Windows.Common.Interfaces
{
	public interface IRobustFileManager
	{
		Task<bool> WriteTextFileExclusivelyAsync(string path, string newContent);
		/// <summary>
		/// Reads the current content, passes it to the transformation and writes back the returned
		/// string, which must be the complete new content.
		/// </summary>
		Task<bool> UpdateTextFileExclusivelyAsync(string path, Func<string, string> transformation);
		Task<string> ReadTextWithoutLockingAsync(string path);
		Task<string> ReadTextExclusivelyAsync(string path);
		Task<bool> CheckFileExistsAndNotEmptyExclusivelyAsync(string path);
	}
}
