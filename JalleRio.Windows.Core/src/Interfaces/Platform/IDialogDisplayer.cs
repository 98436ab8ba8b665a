/*
 * Shows dialogs and message boxes. DialogRequested and DialogClosed stream dialog view models, and
 * CloseAllClosableDialogsRequested streams Unit signals. Several dialogs come in both an awaitable
 * form and a synchronous form for the editor, and each returns a typed result. The generic
 * DisplayDialog methods run any view model whose result derives from DialogResult. Message boxes
 * and stripes return an IFluentMessageBox that is configured by chained calls and then awaited.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    /// <summary>
    /// ExportMetadata attaches the key OnlySingletonExport with the value true to this export, for
    /// consumers that read export metadata.
    /// </summary>
    [InheritedExport]
    [ExportMetadata("OnlySingletonExport", true)]
    public interface IDialogDisplayer : IDisposable
    {
        IObservable<IDialogViewModelBase> DialogRequested { get; }

        IObservable<IDialogViewModelBase> DialogClosed { get; }

        IObservable<Unit> CloseAllClosableDialogsRequested { get; }

        bool IsDialogOpened { get; }

        Task<OldLorvinoOfflineEditorDialogResult> ShowOldLorvinoVersionSelectedWithOfflineEditorDialogAsync(LorvinoDescriptor lorvinoDescriptor, Uri thumbnailUri);
        Task<OldLorvinoOnlineViewerDialogResult> ShowOldLorvinoVersionSelectedWithOnlineViewerDialogAsync(LorvinoDescriptor lorvinoDescriptor, Uri thumbnail);

        Task<ShareDialogResult> ShowShareDialogInMainWindowAsync(LorvinoDescriptor lorvinoDescriptor, ShareSection section);

        /// <summary>
        /// Synchronous counterpart of ShowShareDialogInEditorAsync; it returns the
        /// ShareDialogResult directly instead of a task.
        /// </summary>
        ShareDialogResult ShowShareDialogInEditor(LorvinoDescriptor lorvinoDescriptor, ShareSection section);
        Task<ShareDialogResult> ShowShareDialogInEditorAsync(LorvinoDescriptor lorvinoDescriptor, ShareSection section);

        DialogResult ShowInsertMediaWithConversionOfflineErrorMessage(Lid lid);

        /// <summary>
        /// Asks before the user removes themselves from a presentation's collaborators: from the
        /// main window, or blocking inside the presentation's editor.
        /// </summary>
        Task<RemoveCurrentUserConfirmationResult> ShowRemoveCurrentUserConfirmationAsync(string lorvinoTitle);
        /// <summary>
        /// Unlike the awaitable form, this takes the editor's Lid as editorId and returns the
        /// result directly.
        /// </summary>
        RemoveCurrentUserConfirmationResult ShowRemoveCurrentUserConfirmationInEditor(string lorvinoTitle, Lid editorId);

        DialogResult ShowCefBrowserMessage(WindowId windowId, string message);

        /// <summary>
        /// Shows a Dialog where the User can add the Selected Lorvino into a Folder
        /// </summary>
        Task<AddLorvinoToFolderDialogResult> ShowAddLorvinoToFolderAsync(LorvinoDescriptor lorvinoDescriptor);

        /// <summary>
        /// Shows the Export Presentation Dialog
        /// </summary>
        Task<ExportPresentationDialogResult> ShowExportPresentationDialogAsync(LorvinoDescriptor lorvinoDescriptor);

        /// <summary>
        /// Returns the dialog view model at once instead of a result, so the caller does not wait
        /// for the dialog to close.
        /// </summary>
        IDialogViewModelBase ShowSaveLorvinoDialogWithoutWaitingForResult(IEditorViewModel editorViewModel);

        /// <summary>
        /// The constraint ties T to DialogResult, so the awaited value is the dialog's own typed
        /// result; DisplayDialog below returns the same type without a task.
        /// </summary>
        Task<T> DisplayDialogAsync<T>(IDialogViewModelBaseWithResult<T> dialogViewModel)
            where T : DialogResult;

        T DisplayDialog<T>(IDialogViewModelBaseWithResult<T> dialogViewModel)
            where T : DialogResult;

        /// <summary>
        /// Despite the Async suffix, this returns an IFluentMessageBox, and awaiting that object
        /// through its GetAwaiter yields the MessageBoxResult.
        /// </summary>
        IFluentMessageBox ShowMessageBoxAsync(I18nString message, I18nString caption);

        /// <summary>
        /// Works like ShowMessageBoxAsync but for a message stripe, and returns the same chainable,
        /// awaitable IFluentMessageBox.
        /// </summary>
        IFluentMessageBox ShowMessageStripeAsync(I18nString message, I18nString caption);

        void CloseAllClosableDialogs();
    }
}
