/*
 * Holds three settable counts of synced items: a total, plus owned and shared counts.
 */
using System.Reactive;
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    [InheritedExport]
    public interface ISyncedLorvinoCountDisplayer
    {
        int SyncedLorvinoCount { get; set; }
        int OwnedSyncedLorvinoCount { get; set; }
        int SharedSyncedLorvinoCount { get; set; }
    }
}
