/*
 * Names two list processes, activation and auto-sync, each with a process type string and a unique
 * process name string.
 */
namespace JalleRio.Windows.Core.Models
{
    public class SyncStatusViewModelConstants
    {
        public const string ActivateLorvinoListProcessType = "ActivateLorvinoListProcessType";
        public const string ActivateLorvinoListUniqueProcessName = "ActivateLorvinoList";
        public const string AutoSyncLorvinoListProcessType = "AutoSyncLorvinoListProcessType";
        public const string AutoSyncLorvinoListUniqueProcessName = "AutoSyncLorvinoList";
    }
}
