/*
 * Abstract factory args carrying the descriptor that a sync command works on; the constructor sets
 * it once, and other classes can only read it.
 */
using JalleRio.Windows.Common.Factory;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Sync.CreationArgs
{
    public abstract class SyncCommandCreationArgs : ObjectCreationArgs
    {
        protected SyncCommandCreationArgs(LorvinoDescriptor lorvinoDescriptor)
        {
            LorvinoDescriptor = lorvinoDescriptor;
        }

        public LorvinoDescriptor LorvinoDescriptor { get; private set; }
    }
}
