/*
 * Shows modal dialogs by publishing their view models for a view layer to render, and tracks how
 * many are open. Each Show method builds or resolves a view model, passes it to DisplayDialog or
 * DisplayDialogAsync, and disposes it once the result is back. Those two methods raise
 * DialogRequested and count the dialog as open; on its first close they raise DialogClosed and
 * uncount it, and the count drives IsDialogOpened. Subclasses supply the share and export dialogs,
 * while message boxes go to a factory instead of the subjects.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Dialogs;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Windows.Desktop.Utils.App
{
    public abstract class DialogDisplayer : IDialogDisplayer, IDisposable
    {
        private readonly Core.Interfaces.Localization.I18n i18n;
        private readonly ILocalizationManager localizationManager;
        private readonly IDependencyContainer container;
        private readonly IFluentMessageBoxFactory fluentMessageBoxFactory;

        /// <summary>
        /// Subjects behind the public observables; Dispose completes all three, after which no
        /// further dialog events reach subscribers.
        /// </summary>
        private readonly Subject<IDialogViewModelBase> dialogRequested;
        private readonly Subject<IDialogViewModelBase> dialogClosed;
        private readonly Subject<Unit> closeAllClosableDialogsRequested;
        /// <summary>
        /// Changed only through Interlocked, so opens and closes on different threads keep an exact
        /// count, e.g. open A (1), open B (2), close A (1): IsDialogOpened stays true.
        /// </summary>
        private long openedDialogCount;

        public DialogDisplayer(Core.Interfaces.Localization.I18n i18n, ILocalizationManager localizationManager, IDependencyContainer container, IFluentMessageBoxFactory fluentMessageBoxFactory)
        {
            this.i18n = i18n;
            this.localizationManager = localizationManager;
            this.container = container;
            this.fluentMessageBoxFactory = fluentMessageBoxFactory;
            dialogRequested = new Subject<IDialogViewModelBase>();
            dialogClosed = new Subject<IDialogViewModelBase>();
            closeAllClosableDialogsRequested = new Subject<Unit>();
        }

        public IObservable<IDialogViewModelBase> DialogRequested => dialogRequested;

        public IObservable<IDialogViewModelBase> DialogClosed => dialogClosed;

        public IObservable<Unit> CloseAllClosableDialogsRequested => closeAllClosableDialogsRequested;

        public bool IsDialogOpened => Interlocked.Read(ref openedDialogCount) > 0;
      
        public void Dispose()
        {
            dialogRequested.OnCompleted();
            dialogClosed.OnCompleted();
            closeAllClosableDialogsRequested.OnCompleted();
        }

        public abstract Task<ShareDialogResult> ShowShareDialogInMainWindowAsync(LorvinoDescriptor lorvinoDescriptor, ShareSection section);

        public abstract ShareDialogResult ShowShareDialogInEditor(LorvinoDescriptor lorvinoDescriptor, ShareSection section);

        public abstract Task<ShareDialogResult> ShowShareDialogInEditorAsync(LorvinoDescriptor lorvinoDescriptor, ShareSection section);

        public abstract Task<ExportPresentationDialogResult> ShowExportPresentationDialogAsync(LorvinoDescriptor lorvinoDescriptor);

        public virtual async Task<T> DisplayDialogAsync<T>(IDialogViewModelBaseWithResult<T> dialogViewModel) where T : DialogResult
        {
            // Subscribed before the open notification so that a close raised while DialogRequested
            // subscribers run is still seen; Take(1) makes a repeated close decrement the count
            // only once.
            dialogViewModel.DialogClosed.Take(1).Subscribe(_ => HandleDialogClosed(dialogViewModel));

            HandleDialogOpened(dialogViewModel);

            // The result comes from the view model itself, not from the close subscription above.
            T result = await dialogViewModel.WaitForResultAsync();
            return result;
        }

        public virtual T DisplayDialog<T>(IDialogViewModelBaseWithResult<T> dialogViewModel) where T : DialogResult
        {
            dialogViewModel.DialogClosed.Take(1).Subscribe(_ => HandleDialogClosed(dialogViewModel));

            HandleDialogOpened(dialogViewModel);
            // Blocks the calling thread until the view model yields a result; otherwise it does
            // the same open/close bookkeeping as the async version.
            T result = dialogViewModel.WaitForResult();
            return result;
        }

        private void HandleDialogOpened<T>(IDialogViewModelBaseWithResult<T> dialogViewModel) where T : DialogResult
        {
            Interlocked.Increment(ref openedDialogCount);
            dialogRequested.OnNext(dialogViewModel);
        }

        private void HandleDialogClosed<T>(IDialogViewModelBaseWithResult<T> dialogViewModel) where T : DialogResult
        {
            Interlocked.Decrement(ref openedDialogCount);
            dialogClosed.OnNext(dialogViewModel);
        }

        public async Task<OldLorvinoOfflineEditorDialogResult> ShowOldLorvinoVersionSelectedWithOfflineEditorDialogAsync(LorvinoDescriptor lorvinoDescriptor, Uri thumbnailUri)
        {
            // The view model is disposed only after the awaited result arrives, so it stays alive
            // for the whole time the dialog is shown.
            using (OldLorvinoInOfflineEditorDialogViewModel viewModel = new OldLorvinoInOfflineEditorDialogViewModel(GetNewLocalizedVMHelper(), i18n, lorvinoDescriptor, thumbnailUri))
            {
                OldLorvinoOfflineEditorDialogResult result = await DisplayDialogAsync(viewModel);
                return result;
            }
        }

        public async Task<OldLorvinoOnlineViewerDialogResult> ShowOldLorvinoVersionSelectedWithOnlineViewerDialogAsync(LorvinoDescriptor lorvinoDescriptor, Uri thumbnailUri)
        {
            using (OldLorvinoInOnlineViewerDialogViewModel viewModel = new OldLorvinoInOnlineViewerDialogViewModel(GetNewLocalizedVMHelper(), i18n, lorvinoDescriptor, thumbnailUri))
            {
                OldLorvinoOnlineViewerDialogResult result = await DisplayDialogAsync(viewModel);
                return result;
            }
        }

        public DialogResult ShowInsertMediaWithConversionOfflineErrorMessage(Lid lid)
        {
            using (MediaOnlineConversionOfflineErrorViewModel viewModel = new MediaOnlineConversionOfflineErrorViewModel(GetNewLocalizedVMHelper(), i18n, lid))
            {
                DialogResult dialogResult = DisplayDialog(viewModel);
                return dialogResult;
            }
        }

        public async Task<RemoveCurrentUserConfirmationResult> ShowRemoveCurrentUserConfirmationAsync(string lorvinoTitle)
        {
            // Same view model as the editor variant, but with no editor id, and awaited rather
            // than blocking.
            using (var viewModel = new RemoveCurrentUserDialogViewModel(GetNewLocalizedVMHelper(), i18n, lorvinoTitle, null))
            {
                return await DisplayDialogAsync(viewModel);
            }
        }

        public RemoveCurrentUserConfirmationResult ShowRemoveCurrentUserConfirmationInEditor(string lorvinoTitle, Lid editorId)
        {
            using (var viewModel = new RemoveCurrentUserDialogViewModel(GetNewLocalizedVMHelper(), i18n, lorvinoTitle, editorId))
            {
                return DisplayDialog(viewModel);
            }
        }

        public DialogResult ShowCefBrowserMessage(WindowId windowId, string message)
        {
            using (CefBrowserMessageViewModel viewModel = new CefBrowserMessageViewModel(GetNewLocalizedVMHelper(), i18n, windowId, message))
            {
                DialogResult dialogResult = DisplayDialog(viewModel);
                return dialogResult;
            }
        }

        public async Task<AddLorvinoToFolderDialogResult> ShowAddLorvinoToFolderAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            // Resolved from the container rather than constructed, so it needs Initialize before
            // display; it is still disposed here after the result.
            using (IAddLorvinoToFolderDialogViewModel viewModel = container.Get<IAddLorvinoToFolderDialogViewModel>())
            {
                viewModel.Initialize(lorvinoDescriptor);
                AddLorvinoToFolderDialogResult result = await DisplayDialogAsync(viewModel);

                return result;
            }
        }

        public IDialogViewModelBase ShowSaveLorvinoDialogWithoutWaitingForResult(IEditorViewModel editorViewModel)
        {
            // Not tracked by openedDialogCount, so IsDialogOpened does not count it; the caller
            // gets the view model back and owns its lifetime, since nothing here disposes it.
            var viewModel = new SaveLorvinoDialogViewModel(GetNewLocalizedVMHelper(), editorViewModel);

            dialogRequested.OnNext(viewModel);
            // Subscribed after DialogRequested is raised, with Take(1) so that DialogClosed fires
            // once for this dialog.
            viewModel.DialogClosed.Take(1).Subscribe(_ =>
            {
                dialogClosed.OnNext(viewModel);
            });
            return viewModel;
        }

        /// <summary>
        /// Returns the factory's message box directly, without the dialog subjects or open count;
        /// it differs from ShowMessageStripeAsync only in passing false instead of true.
        /// </summary>
        public IFluentMessageBox ShowMessageBoxAsync(I18nString message, I18nString caption)
        {
            return fluentMessageBoxFactory.CreateMessageBox(message, caption, false);
        }

        public IFluentMessageBox ShowMessageStripeAsync(I18nString message, I18nString caption)
        {
            return fluentMessageBoxFactory.CreateMessageBox(message, caption, true);
        }

        public void CloseAllClosableDialogs()
        {
            // Only publishes a request; which dialogs close is up to subscribers, and the open
            // count changes only as those dialogs report closing.
            closeAllClosableDialogsRequested.OnNext(Unit.Default);
        }

        protected ILocalizableViewModelHelper GetNewLocalizedVMHelper()
        {
            // Called once per dialog, so each view model is built with a helper fetched from the
            // container at that time.
            return container.Get<ILocalizableViewModelHelper>();
        }
    }
}
