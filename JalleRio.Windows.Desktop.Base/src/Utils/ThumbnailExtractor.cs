/*
 * Extracts one still image from a video by running ffmpeg as a hidden child process on a
 * thread-pool thread. The result is true only when ffmpeg exits with code 0; a start failure or
 * any exception gives false.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Interfaces.IO;

namespace JalleRio.Windows.Desktop.Utils
{
    //http://ffmpeg.org/ffmpeg.html#Generic-options
    public class ThumbnailExtractor : IThumbnailExtractor
    {
        public Task<bool> ExtractThumbnailAsync(string inputVideo, string outputImage)
        {
            return Task.Run(() =>
            {
                try
                {
                    const string ffmpeg = "ffmpeg.exe";
                    // Seeking to zero with -vframes 1 writes just the first frame, and -y
                    // overwrites an existing output file. Quoting the paths keeps ones that
                    // contain spaces intact.
                    var arguments = $"-i \"{inputVideo}\" -ss 00:00:0.0 -vframes 1 \"{outputImage}\" -y";

                    var pProcess = new Process
                    {
                        StartInfo =
                        {
                            RedirectStandardOutput = false,
                            UseShellExecute = false,
                            CreateNoWindow = true,
                            FileName = ffmpeg,
                            Arguments = arguments,
                        }
                    };

                    // Start returns false when no new process was started.
                    if (!pProcess.Start())
                    {
                        return false;
                    }

                    // ExitCode can only be read after the process has exited, so this blocks the
                    // worker thread until ffmpeg finishes.
                    pProcess.WaitForExit();

                    return pProcess.ExitCode == 0;
                }
                catch
                {
                    return false;
                }
            });
        }
    }
}
