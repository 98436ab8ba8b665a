/*
 * States of the editor display. They cover loading and download, the open lorvino,
 * save-before-close outcomes, error, conflict and old-version dialogs, coedit upload, sync,
 * templates, and further editor actions.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum EditorDisplayState
    {
        /// <summary>
        /// Values are implicit, starting at 0 in declaration order, so inserting a member shifts
        /// the number of every member after it.
        /// </summary>
        Loading,
        DownloadProgress,
        WaitingForDownload,
        StartDownloadLorvino,
        Lorvino,

        /// <summary>
        /// These three states follow a save before closing: in progress, timed out, or failed.
        /// </summary>
        SaveLorvinoBeforeClosing,
        SaveLorvinoBeforeClosingTimeout,
        SaveLorvinoBeforeClosingFailed,

        DownloadFailDialog,
        ConflictDialog,
        OldLorvinoVersionSelectedWithOfflineEditorDialog,
        OldLorvinoVersionSelectedWithOnlineViewerDialog,

        CheckForNewVersion,
        CloseLorvino,
        GetInitialState,
        CreateWindow,
        Conflict,

        CoeditStartUpload,
        CoeditUploadProgress,

        NotOpened,

        WaitingForSync,
        CancelSyncBeforeOpen,
        SyncProgress,
        SyncFailDialog,

        SaveLorvinoBeforeReloadFailed,

        NewTemplatesAvailable,
        TemplateChooser,
        TemplatePreview,

        SwitchFromNativeToBoxfish,

        LorvinoHasUnknownElement,

        // The states the program's own editor state machine and editor view model add.
        OpenExistingEditor,
        FinalizeWaitingCoeditUpload,
        AwaitAction,
        Retry,
        Upload,
        UploadResume,
        LocalLorvino,
        OfflinePolicyEditBlocked,
        DeleteLorvino,
        ReloadNeeded,
        OnlineNotificationDisplayed,
        OfflineNotificationDisplayed
    }
}
