/*
 * Declares a disposable sync status view model that reports progress state, offline status and
 * store loading, with Start returning a bool and Stop ending it.
 */
using System;
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    [InheritedExport]
    public interface ISyncStatusViewModel : IDisposable
    {
        SyncProgressState SyncProgressState { get; }
        bool IsLorvinoSyncInProgress { get; }
        bool IsOffline { get; }
        bool IsLorvinoListLoadingFromStore { get; set; }

        bool Start();
        void Stop();
    }
}
