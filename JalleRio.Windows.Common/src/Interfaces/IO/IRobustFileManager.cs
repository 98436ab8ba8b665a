/*
 * MEF-exported contract for async text and byte file access. It comes in exclusive and non-locking
 * forms. Every call returns a Task, so callers await the file access. The write and update calls
 * report success as a bool rather than by throwing.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Common.Interfaces.IO
{
    [InheritedExport]
    public interface IRobustFileManager
    {
        Task<bool> WriteTextFileExclusivelyAsync(string path, string newContent);

        /// <summary>
        /// transformation receives the current text and asynchronously returns the replacement
        /// text. The whole read-transform-write is one call, so callers do not split it themselves.
        /// </summary>
        Task<bool> UpdateTextFileExclusivelyAsync(string path, Func<string, Task<string>> transformation);


        Task<string> ReadTextWithoutLockingAsync(string path);

        Task<string> ReadTextExclusivelyAsync(string path);

        Task<bool> CheckFileExistsAndNotEmptyExclusivelyAsync(string path);

        Task<byte[]> ReadAllBytesExclusively(string cachedPath);
    }
}
