/*
 * The user's choice in a sync conflict: cancel, keep both, or keep only one version.
 */
namespace NorbeTia.Models
{
    public enum CoreConflictResolutionStrategy
    {
        Cancel,
        KeepBoth,
        KeepOnlineVersion,
        KeepOfflineVersion
    }
}
