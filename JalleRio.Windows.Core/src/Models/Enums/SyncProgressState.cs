/*
 * Sync indicator state: active, inactive, hover, or offline.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum SyncProgressState
    {
        Active,

        Inactive,

        Hover,

        Offline
    }
}
