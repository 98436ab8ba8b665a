// Stand-in for the Mindscape.Raygun4Net crash-reporting client, a web service not rebuilt here; written from the project's callers: see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Mindscape.Raygun4Net.Messages;

namespace Mindscape.Raygun4Net
{
    /// <summary>
    /// Crash-report client that sends nothing: each report is appended to a local file,
    /// ReportFilePath (under the temp folder).
    /// </summary>
    public class RaygunClient
    {
        private static readonly string ReportFilePath = Path.Combine(Path.GetTempPath(), "Raygun4Net", "reports.log");

        private static readonly object FileLock = new object();

        private readonly string apiKey;

        public RaygunClient(string apiKey)
        {
            this.apiKey = apiKey;
        }

        public RaygunIdentifierMessage UserInfo { get; set; }

        public void Send(Exception exception, IList<string> tags = null, IDictionary userCustomData = null)
        {
            var report = new StringBuilder()
                .AppendLine($"--- {DateTime.UtcNow:O} report for application key {apiKey}")
                .AppendLine($"user: {UserInfo?.Identifier} {UserInfo?.UUID}")
                .AppendLine($"tags: {string.Join(", ", tags ?? new string[0])}");
            foreach (DictionaryEntry entry in userCustomData ?? new Hashtable())
            {
                report.AppendLine($"{entry.Key}: {entry.Value}");
            }
            report.AppendLine(exception?.ToString());

            lock (FileLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(ReportFilePath));
                File.AppendAllText(ReportFilePath, report.ToString());
            }
        }

        public void SendInBackground(Exception exception, IList<string> tags = null, IDictionary userCustomData = null)
        {
            var user = UserInfo;
            Task.Run(() => new RaygunClient(apiKey) { UserInfo = user }.Send(exception, tags, userCustomData));
        }
    }
}
