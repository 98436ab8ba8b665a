/*
 * Creation args for a download command; it adds nothing beyond the descriptor held by its base
 * class.
 */
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Sync.CreationArgs
{
    public class DownloadCommandCreationArgs : SyncCommandCreationArgs
    {
        public DownloadCommandCreationArgs(LorvinoDescriptor lorvinoDescriptor) :
            base(lorvinoDescriptor)
        {
        }
    }
}
