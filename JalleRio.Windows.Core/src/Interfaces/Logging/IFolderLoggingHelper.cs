/*
 * Contract for logging when a descriptor is added to, or removed from, a folder identified by its
 * Fid.
 */
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    public interface IFolderLoggingHelper
    {
        void LogAddToFolder(LorvinoDescriptor lorvinoDescriptor, Fid fid);

        void LogRemoveFromFolder(LorvinoDescriptor lorvinoDescriptor, Fid fid);
    }
}
