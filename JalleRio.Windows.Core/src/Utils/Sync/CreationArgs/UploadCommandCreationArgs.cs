/*
 * Creation args for an upload command: the descriptor, plus whether synchronization is forced,
 * both fixed at construction.
 */
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Sync.CreationArgs
{
    public class UploadCommandCreationArgs : SyncCommandCreationArgs
    {
        public UploadCommandCreationArgs(LorvinoDescriptor lorvinoDescriptor, bool forceSync) : base(lorvinoDescriptor)
        {
            ForceSynchronization = forceSync;
        }

        public bool ForceSynchronization { get; private set; }
    }
}
