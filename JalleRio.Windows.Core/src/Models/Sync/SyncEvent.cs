/*
 * Describes one sync notice. The status constructor leaves Result at its default, while the result
 * constructor always sets the status to Finished.
 */
namespace JalleRio.Windows.Core.Models.Sync
{
    public class SyncEvent
    {
        public SyncEvent(SyncAction action, SyncStatus status)
        {
            this.Action = action;
            this.Status = status;
        }

        public SyncEvent(SyncAction action, SyncResult result)
        {
            this.Result = result;
            this.Action = action;
            this.Status = SyncStatus.Finished;
        }

        public SyncResult Result { get; }

        public SyncAction Action { get; }

        public SyncStatus Status { get; }
    }
}
