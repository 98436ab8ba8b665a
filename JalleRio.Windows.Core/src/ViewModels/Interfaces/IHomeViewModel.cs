using Caliburn.Micro;
using JalleRio.Windows.Core.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// Combines the home screen with the count, filter and upload-blocked contracts, so that a
    /// single export serves all of them.
    /// </summary>
    [InheritedExport]
    public interface IHomeViewModel: IScreen, IDisposable, ISyncedLorvinoCountDisplayer, ILocalLorvinoCountDisplayer, IFilterViewModel, IUploadBlocked
    {
        ILorvinoFilterListViewModel Filters { get; }

        /// <summary>
        /// Whether the settings menu bar is open
        /// </summary>
        bool IsSidebarOpen { get; }

        /// <summary>
        /// Whether the settings menu bar is open
        /// </summary>
        IObservable<bool> IsSidebarOpenObservable { get; }

        /// <summary>
        /// Whether it is still alive on the UI side as it needs to wait for the automatic exit/logout so it can close.
        /// </summary>
        bool IsWaitingForLogout { get; }

        /// <summary>
        /// Whether this client offers joining a remote presentation.
        /// </summary>
        bool IsJoinRemotePresentationSupported { get; }

        /// <summary>
        /// Whether the user can start an update by hand.
        /// </summary>
        bool IsManualUpdatePossible { get; }

        /// <summary>
        /// Flips IsSidebarOpen and pushes the new value through IsSidebarOpenObservable.
        /// </summary>
        void ToggleSidebar();

        // Should be called after startup, to load the Lorvino list.
        Task Initialize();

        void CloseSidebar();

        /// <summary>
        /// Logs the user out. IsWaitingForLogout stays true while the screen waits for this to
        /// finish.
        /// </summary>
        Task LogoutAsync();

        void ShowSettings();

        /// <summary>
        /// Shows the default content view model in the home screen.
        /// </summary>
        void ActivateDefaultContentViewModel();
    }
}
