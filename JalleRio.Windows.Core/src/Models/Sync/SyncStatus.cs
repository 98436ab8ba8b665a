/*
 * Sync state of a lorvino: none, in line, loading, or finished.
 */
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Models.Sync
{
    public enum SyncStatus
    {
        None,

        InLine,

        Loading,

        Finished,
    }
}
