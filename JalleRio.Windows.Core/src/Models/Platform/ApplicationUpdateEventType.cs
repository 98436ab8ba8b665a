/*
 * Update phases: checking for, downloading, or applying an update.
 */
namespace JalleRio.Windows.Core.Models.Platform
{
    public enum ApplicationUpdateEventType
    {
        CheckingForUpdate,

        DownloadingUpdate,

        Updating
    }
}
