/*
 * Gives the crash reporting base class one Raygun client, held in a static field, and a fixed tag
 * list containing "core". Both constructors only pass structured logging, or null, to the base.
 */
using System.Collections.Generic;
using Mindscape.Raygun4Net;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Desktop.Utils.App;

namespace NorbeTia.Utils.App
{
    public class CoreCrashReporting : CrashReporting
    {
        /// <summary>
        /// The client is static, so every instance of this class reports through the same client.
        /// </summary>
        private static readonly RaygunClient CrashReportingClient = new RaygunClient("YOUR_RAYGUN_API_KEY");
        private static readonly IEnumerable<string> CoreBaseTags = new List<string> { "core" };

        /// <summary>
        /// The start of the program reports before any logging exists.
        /// </summary>
        public CoreCrashReporting() : base(null)
        {
        }

        /// <summary>
        /// This constructor is used once structured logging is available, and hands that logging to
        /// the base.
        /// </summary>
        public CoreCrashReporting(IStructuredLogging structuredLogging) : base(structuredLogging)
        {
        }

        public override RaygunClient CrashClient => CrashReportingClient;

        public override IEnumerable<string> BaseTags => CoreBaseTags;
    }
}
