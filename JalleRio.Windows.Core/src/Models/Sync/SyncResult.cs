/*
 * Sync outcome with explicit values; None (0) is the default, and Cancelled is 5.
 */
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.Models.Sync
{
    public enum SyncResult
    {
        None = 0,

        Succeeded = 1,

        DownloadFailed = 2,

        UploadFailed = 3,

        UploadFailedBecauseOfConflict = 4,

        Cancelled = 5
    }
}
