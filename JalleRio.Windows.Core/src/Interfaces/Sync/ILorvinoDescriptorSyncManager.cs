/*
 * Declares descriptor-level cloud sync: a stream of downloaded descriptor arrays, remote delete
 * and rename, and cancellable synchronization.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Sync
{
    [InheritedExport]
    public interface ILorvinoDescriptorSyncManager
    {
        IObservable<LorvinoDescriptor[]> LorvinoListDownloaded { get; }

        Task DeleteLorvinoFromCloudAsync(LorvinoDescriptor lorvinoDescriptor);

        Task RenameRemoteLorvinoAsync(LorvinoDescriptor lorvinoDescriptor);

        /// <summary>
        /// LorvinoDescriptorSyncMode is a Flags enum, so Upload | Download (value 3) requests both
        /// directions.
        /// </summary>
        IObservable<LorvinoDescriptor[]> Synchronize(CancellationToken cancellationToken, LorvinoDescriptorSyncMode mode);
    }
}
