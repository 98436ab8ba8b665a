using System.Collections.Generic;
using Mindscape.Raygun4Net;
using JalleRio.Windows.Desktop.Utils.App;

namespace NorbeTia.Utils.App
{
    public class CoreCrashReporting : CrashReporting
    {
        private static readonly RaygunClient CrashReportingClient = new RaygunClient("YOUR_RAYGUN_API_KEY");
        private static readonly IEnumerable<string> CoreBaseTags = new List<string> { "core" };

        public override RaygunClient CrashClient => CrashReportingClient;

        public override IEnumerable<string> BaseTags => CoreBaseTags;
    }
}
