using System;
using Caliburn.Micro;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// Interface for Lorvino editor view model.
    /// </summary>
    public interface IEditorViewModel: IChildViewModel, IScreen, IDisposable
    {
        /// <summary>
        /// Descriptor of the Lorvino that is opened in the editor.
        /// </summary>
        LorvinoDescriptor LorvinoDescriptor { get; set; }

        /// <summary>
        /// Download completion value. Maximum is 100.
        /// </summary>
        double DownloadPercentage { get; set; }

        /// <summary>
        /// The mode in which the application is started to.
        /// </summary>
        LorvinoOpeningMode OpeningMode { get; set; }

        /// <summary>
        /// Set when the presentation changed under the open editor and the page must be reloaded.
        /// </summary>
        bool IsReloadNeeded { get; set; }

        /// <summary>
        /// Whether the Lorvino is opened in editor or presentation mode.
        /// </summary>
        bool IsStartedInPresentMode { get; }

        /// <summary>
        /// Location of the thumbnail image to show while Lorvino is loading.
        /// </summary>
        Uri Thumbnail { get; set; }
        
        /// <summary>
        /// Current state of the Editor.
        /// </summary>
        EditorDisplayState EditorDisplayState { get; set; }

        /// <summary>
        /// Editor state while Lorvino is loading.
        /// </summary>
        EditorDisplayState LorvinoLoadingDisplayState { get; }

        /// <summary>
        /// Is the editor visible right now.
        /// </summary>
        bool IsEditorVisible { get; }
        
        /// <summary>
        /// Determines if a close was requested.
        /// </summary>
        bool IsCloseRequested { get; set; }

        /// <summary>
        /// Observable of the editor display state changes.
        /// </summary>
        IObservable<EditorDisplayState> EditorDisplayStateStream { get; }

        /// <summary>
        /// Whether the file dialog is visible or not.
        /// </summary>
        bool IsFileDialogVisible { get; set; }

        /// <summary>
        /// Whether any dialog is visible.
        /// </summary>
        bool IsAnyDialogVisible { get; }
        
        /// <summary>
        /// Subscribe to property changes of the LorvinoDescriptor if LifeCycleStatus_Downloading is changed to 
        /// LifeCycleStatus_Downloadable or LifeCycleStatus_Local.
        /// Used to set indicators. 
        /// </summary>
        void SubscribeToLorvinoDescriptorForDownloadAndLoadStatus(Action actionToDoAfterDownloadSucceeded);

        /// <summary>
        /// Counterpart of the download subscription. It runs the given action once the Lorvino
        /// descriptor reports that the upload has succeeded.
        /// </summary>
        void SubscribeToLorvinoDescriptorForUploadStatus(Action actionToDoAfterUploadSucceeded);
        /// <summary>
        /// Instruct the editor to use the latest thumbnail as basis for making a copy of the lorvino.
        /// </summary>
        void UseLatestThumbnail();

        /// <summary>
        /// Manual reload of the whole editor.
        /// </summary>
        void ReloadEditor();

        /// <summary>
        /// Close the editor if it is requested.
        /// </summary>
        void CloseAnyway();

        /// <summary>
        /// Go back to the editor if any dialog was shown, and the user wants to stay in the editor.
        /// </summary>
        void GoBackToEditor();

        /// <summary>
        /// Retry save feature to get last change uploaded. Shown in error messages.
        /// </summary>
        void RetrySave();


        /// <summary>
        /// Handles a request to open the Lorvino in the given mode, which can be the editor or
        /// presentation mode.
        /// </summary>
        void HandleEditorOpenRequest(LorvinoOpeningMode openingMode);
    }
}
