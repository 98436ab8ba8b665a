/*
 * Builds the CEF log settings and removes old CEF log files from the temp folder. GetLogConfig
 * picks a timestamped file under the temp path, and CefLogConfig turns a missing path into
 * disabled logging. DeleteOldLogFiles later removes files with the same name prefix once they are
 * more than 30 days old.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using Xilium.CefGlue;

    public class CefLogConfig
    {
        public CefLogConfig(string logFilePath)
        {
            // A null path, which GetCefLogFilePath returns when building the path throws, disables
            // logging; the placeholder is set so LogFilePath is never null.
            if (string.IsNullOrEmpty(logFilePath))
            {
                this.LogSeverity = CefLogSeverity.Disable;
                this.LogFilePath = "dummy_not_used_path";
            }
            else
            {
                // Default is "cef.log"
                this.LogSeverity = CefLogSeverity.Error;
                this.LogFilePath = logFilePath;
            }
        }

        public CefLogSeverity LogSeverity { get; }

        public string LogFilePath { get; }
    }

    public class CefLoggingHelper
    {
        /// <summary>
        /// Never set true here, so GetLogConfig always takes the temp-folder path.
        /// </summary>
        private static bool isRunningInDebug = false;
        private const string CefLogFileNamePrefix = "lorvino_cef_";
        /// <summary>
        /// Must stay in step with CefLogFileNamePrefix, or DeleteOldLogFiles will not find the
        /// files that GetCefLogFilePath names.
        /// </summary>
        public const string LogFileNameSearchPattern = "lorvino_cef_*";

        public static CefLogConfig GetLogConfig()
        {
            return new CefLogConfig(isRunningInDebug ? "cef.log" : GetCefLogFilePath());
        }

        private static string GetCefLogFilePath()
        {
            try
            {
                // Minute precision with a 12-hour hour, so runs started in the same minute, or
                // twelve hours apart on the same day, share one name of the form prefix +
                // yyyyMMdd_hhmm + .txt.
                var timestamp = DateTime.Now.ToString("yyyyMMdd_hhmm");
                var fileName = $"{CefLogFileNamePrefix}{timestamp}.txt";
                return Path.Combine(Path.GetTempPath(), fileName);
            }
            catch
            {
                return null;
            }
        }

        public static void DeleteOldLogFiles()
        {
            // Runs on the thread pool without being awaited. Any exception, such as one from a
            // locked file, silently ends the scan and leaves the remaining files for a later call.
            Task.Run(() =>
            {
                try
                {
                    foreach (var logFile in Directory.EnumerateFiles(Path.GetTempPath(), LogFileNameSearchPattern))
                    {
                        var creationTime = File.GetCreationTimeUtc(logFile);
                        if (DateTime.UtcNow.Subtract(creationTime).TotalDays > 30)
                        {
                            File.Delete(logFile);
                        }
                    }
                }
                catch
                {
                }
            });
        }
    }
}
