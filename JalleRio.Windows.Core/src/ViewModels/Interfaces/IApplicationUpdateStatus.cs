using JalleRio.Windows.Core.Models.Platform;
using System.ComponentModel;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// Update state for binding. Implementers raise PropertyChanged whenever one of these values
    /// changes.
    /// </summary>
    public interface IApplicationUpdateStatus : INotifyPropertyChanged
    {
        /// <summary>
        /// Whether update is done.
        /// </summary>
        bool IsUpdateDownloaded { get; }

        /// <summary>
        /// Whether update is done and installed then application is restarted.
        /// </summary>
        bool IsUpdateInstalled { get; }

        /// <summary>
        /// Whether checking for updates is enabled.
        /// </summary>
        bool IsCheckForUpdatesEnabled { get; } 

        /// <summary>
        /// Whether an update is in progress.
        /// </summary>
        bool IsUpdateInProgress { get; }

        /// <summary>
        /// Current event type that is reporting progress.
        /// </summary>
        ApplicationUpdateEventType UpdateCurrentStep { get; }

        /// <summary>
        /// Current progress of the event type that is reporting progress. Maximum is 1. Set to -1 if not possible to report progress.
        /// </summary>
        double UpdateCurrentProgressValue { get; }        
    }
}
