using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.IO;
using Polly;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Desktop.Utils
{
    /// <summary>
    /// One shared instance, so every caller uses the same manager and the same per-path FileLock.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RobustFileManager : IRobustFileManager
    {
        private readonly IStructuredLogging structuredLogging;
        
        private const int DefaultBufferSize = 4096;
        
        private static readonly Encoding FileEncoding = Encoding.UTF8;
        
        public RobustFileManager(IStructuredLogging structuredLogging)
        {
            this.structuredLogging = structuredLogging;
        }
        
        /// <summary>
        /// Never takes the lock, so it can see a write midway; recovery is left to the locked
        /// methods, and any failure becomes null.
        /// </summary>
        public async Task<string> ReadTextWithoutLockingAsync(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }
            
            try
            {
                if (!Exists(path))
                {
                    return null;
                }
                return await ReadAllTextWithExceptions(path);
            }
            catch
            {
                return null;
            }
        }

        public async Task<string> ReadTextExclusivelyAsync(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }
            
            try
            {
                // Yield makes the method return to its caller before the lock is taken, so a
                // caller is never held synchronously while waiting on the lock.
                await Task.Yield();
                using (AcquireFileLock(path))
                {
                    return await ReadTextFileWithExceptions(path);
                }
            }
            catch
            {
                return null;
            }
        }
        
        public async Task<byte[]> ReadAllBytesExclusively(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }
            
            try
            {
                await Task.Yield();
                using (AcquireFileLock(path))
                {
                    return await ReadAllBytesWithExceptions(path);
                }
            }
            catch
            {
                return null;
            }
        }
        
        public async Task<bool> CheckFileExistsAndNotEmptyExclusivelyAsync(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            try
            {
                await Task.Yield();
                using (AcquireFileLock(path))
                {
                    // Recovery runs under the lock so that a size check never counts a
                    // half-finished write as a real file.
                    await RecoverFromPreviousWriteFaliures(path);
                    return await FileExistsAndNotEmptyWithExceptions(path);
                }
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> WriteTextFileExclusivelyAsync(string path, string newContent)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            // Blank content is refused, so this method never empties a file.
            if (string.IsNullOrWhiteSpace(newContent))
            {
                return false;
            }

            try
            {
                await Task.Yield();
                using (AcquireFileLock(path))
                {
                    // The directory must exist before the first write, or creating the original or
                    // the .newcontent file fails.
                    await CreateDiretoryForPathIfNotExists(path);
                    return await WriteTextFileWithExceptions(path, newContent);
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the content of the file and updates that content
        /// with a transformation function
        /// </summary>
        /// <param name="path">Path of the file to update</param>
        /// <param name="transformation">A transformation function with a single string content argument</param>
        /// <returns>True if the content was updated</returns>
        public async Task<bool> UpdateTextFileExclusivelyAsync(string path, Func<string, Task<string>> transformation)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            if (transformation == null)
            {
                return false;
            }

            try
            {
                await Task.Yield();
                using (AcquireFileLock(path))
                {
                    return await UpdateContentWithExceptions(path, transformation);
                }
            }
            catch
            {
                return false;
            }
        }

        public virtual async Task<bool> WriteTextFileWithExceptions(string path, string newContent)
        {
            // Tracks the last step reached, so the error log shows which step of the swap failed.
            var currentStep = WriteTextFileSteps.CheckingFileExistance;
            try
            {
                var originalExists = await FileExists(path);

                if (!originalExists)
                {
                    // With no original file there is nothing to protect, so it is written directly
                    // without the backup sequence.
                    currentStep = WriteTextFileSteps.WritingContentToNewFile;
                    await WriteAllTextWithExceptions(path, newContent);
                    return true;
                }

                // Had to implement a backup content mechanism because File.Replace isn't
                // exactly cross platform and doesn't work on Linux :(

                // If something happens with the file system during the following sequence
                // the read operations has to be aware of this error and should be able to
                // recover from this state.

                // 0. File.Replace should be atomic, so it IS recoverable
                // 1. If there's a newContentPath and a path then delete newContentPath
                //     1.1: Crash during newContentPath write -> Problem state -> recoverable
                //     1.2: Crash on the File.Move(original, backup) -> Problem state -> recoverable
                //     1.3: Crash on the File.Move(newContent, original) -> Problem state -> recoverable

                // 2. If there's an original and backup and newContentPath exists then move newContentPath over original and delete backup
                //     2.1: Crash on the File.Move(newContentPath, original) -> Problem state -> recoverable
                //     2.2: Crash on the File.Delete(backupPath) -> Problem state -> recoverable

                // 3. If there's an original and a backup then delete backup
                //      3.1: Crash on the File.Delete(backupPath) -> Problem state -> recoverable

                // 4. Everything is OK

                var newContentPath = GetNewContentPath(path);
                var backupPath = GetBackupPath(path);

                // This could throw an exception
                currentStep = WriteTextFileSteps.WritingContentToTempFile;
                await WriteAllTextWithExceptions(newContentPath, newContent);

                currentStep = WriteTextFileSteps.MoveOriginalFileToBackupFile;
                // After this move only backup and newcontent exist; recovery finishes the move
                // when it sees that state.
                await MoveWithExceptions(path, backupPath);

                currentStep = WriteTextFileSteps.MoveTempFileToOriginalFile;
                // This is the magical step because this is a quick move of a file to change the content of another file.
                await MoveWithExceptions(newContentPath, path);

                // Ohh we still have things to delete :(
                currentStep = WriteTextFileSteps.DeleteBackupFile;
                // Delete swallows errors, so a leftover backup does not fail the write; the next
                // recovery removes it.
                await Delete(backupPath);

                return true;
            }
            catch
            {
                structuredLogging.Create(ActionLogFieldValues.RobustWrite, ObjectLogFieldValues.File, TriggerLogFieldValues.Machine)
                    .WithField("write_text_file_step", currentStep)
                    .LogError();
                throw;
            }
        }

        public virtual async Task<bool> UpdateContentWithExceptions(string path, Func<string, Task<string>> transformation)
        {
            // Reading fails with FileNotFoundException when the file is missing, so a first-time
            // update cannot create the file.
            var content = await ReadTextFileWithExceptions(path);
            var newContent = await transformation(content);

            // A blank result from the transformation means leave the file as it is, and false is
            // returned.
            if (string.IsNullOrWhiteSpace(newContent))
            {
                return false;
            }
            return await WriteTextFileWithExceptions(path, newContent);
        }

        public virtual bool Exists(string path)
        {
            return File.Exists(path);
        }

        public virtual async Task<string> ReadTextFileWithExceptions(string path)
        {
            // Recovery must run before the existence check, since after a crash mid-write only
            // backup and newcontent may exist.
            await RecoverFromPreviousWriteFaliures(path);
            if (!Exists(path))
            {
                throw new FileNotFoundException();
            }
            
            // This can throw an exception if someone has exclusively locked the file
            return await ReadAllTextWithExceptions(path);
        }

        public virtual async Task<byte[]> ReadAllBytesWithExceptions(string path)
        {
            await RecoverFromPreviousWriteFaliures(path);
            if (!Exists(path))
            {
                throw new FileNotFoundException();
            }
            
            // This can throw an exception if someone has exclusively locked the file
            return await ExecuteWithExponentialRetry(() => File.ReadAllBytes(path));
        }

        /// <summary>
        /// Chooses one repair from which of original, .backup and .newcontent exist; each branch
        /// leaves at most the original behind.
        /// </summary>
        public virtual async Task RecoverFromPreviousWriteFaliures(string path)
        {
            var currentStep = RecoverFromPreviousWriteFaliuresSteps.CheckingFileExistance;
            try
            {
                var backupContentPath = GetBackupPath(path);
                var newContentPath = GetNewContentPath(path);

                var originalExists = await FileExists(path);
                var backupExists = await FileExists(backupContentPath);
                var newContenExists = await FileExists(newContentPath);

                // When the original is present, newcontent is an unfinished write and is dropped
                // in favour of the existing content.
                if (originalExists && newContenExists)
                {
                    currentStep = RecoverFromPreviousWriteFaliuresSteps.DeletingNewContent;
                    await Delete(newContentPath);
                    return;
                }

                // The original was already moved to backup, so the new content is completed and
                // kept rather than rolled back.
                if (!originalExists && backupExists && newContenExists)
                {
                    currentStep = RecoverFromPreviousWriteFaliuresSteps.RecoveringOriginalContent;
                    await MoveWithExceptions(newContentPath, path);
                    await Delete(backupContentPath);
                    return;
                }

                // The swap finished and only removing the backup was left.
                if (originalExists && backupExists)
                {
                    currentStep = RecoverFromPreviousWriteFaliuresSteps.DeletingBackupContent;
                    await Delete(backupContentPath);
                }
            }
            catch
            {
                structuredLogging.Create(ActionLogFieldValues.RobustRecover, ObjectLogFieldValues.File, TriggerLogFieldValues.Machine)
                    .WithField("recover_from_write_faliure_step", currentStep)
                    .LogError();
                throw;
            }
        }

        public virtual async Task<string> ReadAllTextWithExceptions(string path)
        {
            return await ExecuteWithExponentialRetry(() => File.ReadAllText(path, FileEncoding));
        }

        public virtual async Task MoveWithExceptions(string from, string to)
        {
            await ExecuteWithExponentialRetry(() =>
            {
                // File.Move throws if the target exists, so the target is removed first; the two
                // steps are not atomic together.
                if (File.Exists(to))
                {
                    File.Delete(to);
                }
                
                File.Move(from, to);
            });
        }

        /// <summary>
        /// Errors are swallowed after the retries, so the caller never fails on cleanup.
        /// </summary>
        public virtual async Task Delete(string newContentPath)
        {
            try
            {
                await ExecuteWithExponentialRetry(() => File.Delete(newContentPath));
            }
            catch
            {
            }
        }

        public virtual async Task WriteAllTextWithExceptions(string path, string newContent)
        {
            await ExecuteWithExponentialRetry(() =>
            {
                // WriteThrough and FileShare.None keep other handles out while writing and push
                // the data past the OS cache.
                using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None, DefaultBufferSize, FileOptions.WriteThrough))
                using (var streamWriter = new StreamWriter(fileStream, FileEncoding) {AutoFlush = true})
                {
                    streamWriter.Write(newContent);
                }
            });
        }

        public virtual async Task<bool> FileExistsAndNotEmptyWithExceptions(string path)
        {
            // Retry wraps the check because Length can throw while another process holds the file.
            return await ExecuteWithExponentialRetry(() => File.Exists(path) && new FileInfo(path).Length > 0);
        }

        public virtual async Task<bool> FileExists(string path)
        {
            return await ExecuteWithExponentialRetry(() => File.Exists(path));
        }

        public virtual async Task CreateDiretoryForPathIfNotExists(string path)
        {
            await ExecuteWithExponentialRetry(() =>
            {
                var directoryName = Path.GetDirectoryName(path);
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }
            });
        }

        public virtual IDisposable AcquireFileLock(string path)
        {
            return new FileLock(path);
        }
        
        private static string GetBackupPath(string path)
        {
            return $"{path}.backup";
        }

        private static string GetNewContentPath(string path)
        {
            return $"{path}.newcontent";
        }
        
        /// <summary>
        /// Runs the action on the thread pool, retrying any exception up to 3 more times.
        /// </summary>
        public virtual async Task<TResult> ExecuteWithExponentialRetry<TResult>(Func<TResult> action)
        {
            return await GetRetryPolicy().ExecuteAsync(() =>
            {
                return Task.Run(action);
            });
        }

        private async Task ExecuteWithExponentialRetry(Action action)
        {
            await GetRetryPolicy().ExecuteAsync(() => Task.Run(action));
        }

        private static AsyncPolicy GetRetryPolicy()
        {
            // Waits grow as 100·2^n ms: 200, 400, 800 ms, about 1.4 s before the fourth and last
            // failure is thrown.
            return Policy.Handle<Exception>().WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromMilliseconds(100 * Math.Pow(2, retryAttempt)));
        }
    }
}
