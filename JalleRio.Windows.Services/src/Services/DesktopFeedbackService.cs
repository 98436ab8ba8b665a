/*
 * Sends user-written feedback as a form POST to a fixed endpoint, putting the user id and the app
 * and OS versions from the logging manager ahead of the message text.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services
{
    public class DesktopFeedbackService : IDesktopFeedbackService
    {
        private readonly IHttpClient httpClient;
        private readonly ILoggingManager loggingManager;

        public DesktopFeedbackService(IHttpClient httpClient, ILoggingManager loggingManager)
        {
            this.httpClient = httpClient;
            this.loggingManager = loggingManager;
        }

        public async Task SendFeedbackAsync(string message)
        {
            // Null, empty or whitespace-only messages are dropped before any request is made.
            if (string.IsNullOrWhiteSpace(message))
                return;

            var data = CreateFeedbackMessage(message, loggingManager.UserId, loggingManager.PlatformInformation.AppVersion, loggingManager.PlatformInformation.OsVersion);

            // The post is awaited but its result is discarded, with false supplied as the error
            // result, so the caller gets no success signal.
            await httpClient.PostAsync("https://feedback.example/support/api/desktop-feedback")
                .WithFormData("subject", "PD6 Windows feedback")
                .WithFormData("message_body", data)
                .InCaseOfErrorReturn(false);
        }

        /// <summary>
        /// For the message hi, version 1.2 and OS Windows 10, the result is three labelled lines, a
        /// blank line, then hi, each line ended by Environment.NewLine.
        /// </summary>
        public virtual string CreateFeedbackMessage(string message, UserId userid, string version, string os)
        {
            var builder = new StringBuilder();

            builder.AppendLine($"User Id: {userid}");
            builder.AppendLine("App version: " + version);
            builder.AppendLine("OS version: " + os);
            builder.AppendLine();
            builder.AppendLine(message);

            return builder.ToString();
        }
    }
}
