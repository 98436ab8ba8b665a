using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Platform;

namespace JalleRio.Windows.Desktop.Utils.IO
{
    /// <summary>
    /// Wraps the 7z.exe command line, which must be resolvable from the working directory or PATH
    /// since no full path is given.
    /// </summary>
    public class SevenZipManager : ISevenZipManager
    {
        private readonly IEmbeddedResourceManager embeddedResourceManager;

        public SevenZipManager(IEmbeddedResourceManager embeddedResourceManager)
        {
            this.embeddedResourceManager = embeddedResourceManager;
        }

        public Task<SevenZipResult> AddFilesToArchiveAsync(string sourceDirectory, string archivePath, ArchiveType archiveType)
        {
            // Add stars to path for including all files
            sourceDirectory = GetCorrectEnding(sourceDirectory);
            // Both formats store without compression: -mx=0 for zip, the Copy method with filters
            // off for 7z.
            string configuration = archiveType == ArchiveType.Zip ?
             "-tzip -mx=0" : "-t7z -m0=Copy -mf=off";
            // The trailing star after the backslash adds the folder's contents rather than the
            // folder itself.
            string arguments = $@"a {configuration} ""{archivePath}"" ""{sourceDirectory}*""";
            return Run7zAsync(arguments);
        }

        public Task<CreateSfxResult> CreateSfxFromSevenZipAsync(string sevenZipPath, string exePath)
        {
            // Create Sfx from standard 7zS.sfx file and selfExtractingConfig.txt
            // Need to be asynchronous because this is done directly in ui thread
            return Task.Run<CreateSfxResult>(() =>
            {
                try
                {
                    const string sfxResource = "Assets.Portable.Win.7zS.sfx";
                    const string configResource = "Assets.Portable.Win.selfExtractingConfig.txt";
                    var sfxBody = embeddedResourceManager.ReadBinaryResourceFile(sfxResource);
                    var config = embeddedResourceManager.ReadBinaryResourceFile(configResource);

                    // Order matters: the SFX stub, then the config, then the raw 7z archive; the
                    // stub reads the config and archive that follow it.
                    using (var archive = File.OpenRead(sevenZipPath))
                    using (var stream = File.Create(exePath))
                    {
                        // Write 7z header
                        stream.Write(sfxBody, 0, sfxBody.Length);
                        // Write self extracting config header
                        stream.Write(config, 0, config.Length);
                        // Write 7z archive
                        archive.CopyTo(stream);
                    }

                    return new CreateSfxResult();
                }
                catch (Exception e)
                {
                    // Failures are returned in the result rather than thrown, so callers must
                    // check Exception.
                    return new CreateSfxResult{Exception = e};
                }
            });
        }

        Task<SevenZipResult> Run7zAsync(string arguments)
        {
            // Start 7zip.exe on a separate task, return it's exit error code as result
            return Task.Run(() =>
            {
                try
                {
                    var process = new Process
                    {
                        StartInfo =
                        {
                            RedirectStandardOutput = false,
                            RedirectStandardError = true,
                            UseShellExecute = false,
                            CreateNoWindow = true,
                            FileName = "7z.exe",
                            Arguments = arguments
                        }
                    };
                    // Standard error is redirected and buffered while waiting for exit; exit code
                    // and error stream go to the result.
                    if (!process.Start())
                        return SevenZipResult.ProcessCannotBeStarted;
                    var errorOutput = new MemoryStream();
                    process.StandardError.BaseStream.CopyTo(errorOutput);
                    errorOutput.Position = 0;
                    process.WaitForExit();
                    return new SevenZipResult(process.ExitCode, new StreamReader(errorOutput, process.StandardError.CurrentEncoding));
                }
                catch (Exception e)
                {
                    // Any exception, e.g. when 7z.exe cannot be found, becomes a failed result
                    // instead of a faulted task.
                    return new SevenZipResult(e);
                }
            });
        }

        /// <summary>
        /// Last() throws on an empty string, so sourceDirectory must be non-empty. Forward slashes
        /// are not treated as separators.
        /// </summary>
        string GetCorrectEnding(string sourceDirectory)
        {
            // Path has to end with ending slah if does not
            if (sourceDirectory.Last() != '\\')
            {
                sourceDirectory += "\\";
            }

            return sourceDirectory;
        }
    }
}
