/*
 * Plain settings holder for a sync count and two polling intervals in milliseconds; the fallback
 * subclass fills defaults of 50, 3000 ms and 10000 ms.
 */
namespace JalleRio.Windows.Core.Models.Platform
{
    public class ApplicationGeneralSettings
    {
        public int MinNoOfPrezisToKeepInSync { get; set; }

        public int ConnectionStateCheckIntervalMs { get; set; }

        public int PresentationCheckIntervalMs { get; set; }
    }

    public class ApplicationGeneralSettingsFallback : ApplicationGeneralSettings
    {
        public ApplicationGeneralSettingsFallback()
        {
            this.MinNoOfPrezisToKeepInSync = 50;
            this.ConnectionStateCheckIntervalMs = 3000;
            this.PresentationCheckIntervalMs = 10000;
        }
    }
}
