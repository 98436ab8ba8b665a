/*
 * Base view model for an editor window that shows one Lorvino descriptor. It tracks a display
 * state, download progress, a thumbnail and dialog visibility, and raises property-change
 * notifications for the view. The constructor passes connection status into the descriptor's
 * IsEditorOnline flag, and sends dialog requests either to separate views or to the in-window
 * dialog stack. Callers set LorvinoDescriptor before subscribing to its sync streams. Sync events
 * are handled on the UI scheduler and move the display state to loading or to a download-failure
 * dialog. Closing goes through the closing handler: CanClose asks it, then
 * PerformActionBeforeClose signals EditorWindowClosed and completes the display-state stream.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels
{
    /// <summary>
    /// Subclasses supply ReloadEditor and HandleEditorOpenRequest. They can also override
    /// AfterLorvinoDescriptorChanged and AfterEditorDisplayStateChanged, which run after the
    /// matching property notifications.
    /// </summary>
    public abstract class EditorViewModel : ScreenBase, IEditorViewModel
    {
        private readonly IEditorClosingHandler editorClosingHandler;
        private readonly IViewManager viewManager;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly IDialogStackViewModel dialogStackViewModel;
        private readonly IThumbnailImageCache thumbnailImageCache;
        private readonly ISchedulerHelper schedulerHelper;

        /// <summary>
        /// Receives every EditorDisplayState assignment, repeats of the same value included, and
        /// exposes it as EditorDisplayStateStream. It is completed in PerformActionBeforeClose, so
        /// assignments made after that are not delivered to subscribers.
        /// </summary>
        private readonly Subject<EditorDisplayState> editorDisplayStateSubject;
        /// <summary>
        /// Holds the constructor's subscriptions and any added through AddSubscription; Dispose
        /// disposes them together.
        /// </summary>
        private readonly List<IDisposable> subscriptions;

        private LorvinoDescriptor lorvinoDescriptor;
        private double downloadPercentage;
        private Uri thumbnail;
        private EditorDisplayState editorDisplayState;
        private bool isFileDialogVisible;
        private bool isCloseRequested;
        private LorvinoOpeningMode openingMode;

        /// <summary>
        /// Kept apart from subscriptions because a successful sync disposes it early, through
        /// DisposeUploadSyncEventSubscriptionIfNeeded, while the editor stays open.
        /// </summary>
        private IDisposable uploadSyncSubscription;

        public abstract void ReloadEditor();

        public abstract void HandleEditorOpenRequest(LorvinoOpeningMode openingMode);


        /// <summary>
        /// The editorClosingHandler passed in must also implement
        /// IEditorClosingHandler&lt;IEditorViewModel&gt;, or the cast below throws
        /// InvalidCastException. The dialogDisplayer is used only for its two streams and is not
        /// stored.
        /// </summary>
        public EditorViewModel(IEditorClosingHandler editorClosingHandler,
            IDialogDisplayer dialogDisplayer, IViewManager viewManager, IConnectionHealthChecker connectionHealthChecker,
            IThumbnailImageCache thumbnailImageCache, IDialogStackViewModel dialogStackViewModel, ISchedulerHelper schedulerHelper)
        {
            this.editorClosingHandler = editorClosingHandler;
            this.viewManager = viewManager;
            this.connectionHealthChecker = connectionHealthChecker;
            this.dialogStackViewModel = dialogStackViewModel;
            this.thumbnailImageCache = thumbnailImageCache;
            this.schedulerHelper = schedulerHelper;

            this.editorDisplayStateSubject = new Subject<EditorDisplayState>();

            // The closing handler closes this editor and reads the presentation open in it.
            ((IEditorClosingHandler<IEditorViewModel>)editorClosingHandler).SetEditorViewModel(this);

            // Connection status goes to HandleConnectionChanged, and dialog requests and closes go
            // to DisplayDialog and HideDialog. The stack's HasAnyDialog changes are passed to
            // NotifyPropertyChanges with IsAnyDialogVisible and IsEditorVisible, the two
            // properties here that read HasAnyDialog.
            this.subscriptions = new List<IDisposable>
            {
                connectionHealthChecker.StatusChanged.Subscribe(this.HandleConnectionChanged),
                dialogDisplayer.DialogRequested.Subscribe(DisplayDialog),
                dialogDisplayer.DialogClosed.Subscribe(HideDialog),
                dialogStackViewModel.OnPropertyChanges(x => x.HasAnyDialog)
                                    .NotifyPropertyChanges(
                                        this,
                                        () => IsAnyDialogVisible,
                                        () => IsEditorVisible
                                    )
            };
        }

        public WindowId WindowId
        {
            get
            {
                // An export window and an ordinary editor window for the same Lid get different
                // ids, and DisplayDialog compares against this id to pick the dialogs meant for
                // this window. With no descriptor, the Lid passed is null.
                return this.OpeningMode == LorvinoOpeningMode.PdfExport
                     ? WindowId.CreatePdfExportWindowId(this.LorvinoDescriptor?.Lid)
                     : WindowId.CreateLorvinoWindowId(this.LorvinoDescriptor?.Lid);
            }
        }

        public LorvinoDescriptor LorvinoDescriptor
        {
            get { return this.lorvinoDescriptor; }
            set
            {
                // Unless LorvinoDescriptor overloads ==, this is a reference comparison, so
                // assigning the same instance neither notifies nor calls
                // AfterLorvinoDescriptorChanged.
                if (value == this.lorvinoDescriptor)
                {
                    return;
                }

                this.lorvinoDescriptor = value;
                NotifyOfPropertyChange(() => this.LorvinoDescriptor);
                AfterLorvinoDescriptorChanged();
            }
        }

        public double DownloadPercentage
        {
            get { return this.downloadPercentage; }
            set
            {
                if (value == this.downloadPercentage)
                {
                    return;
                }

                this.downloadPercentage = value;
                NotifyOfPropertyChange(() => this.DownloadPercentage);
            }
        }

        public Uri Thumbnail
        {
            get { return this.thumbnail; }
            set
            {
                // Equals compares Uri values, so a new Uri instance for the same address does not
                // notify again.
                if (Equals(value, this.thumbnail))
                {
                    return;
                }

                this.thumbnail = value;
                NotifyOfPropertyChange(() => this.Thumbnail);
            }
        }

        public EditorDisplayState EditorDisplayState
        {
            get { return this.editorDisplayState; }
            set
            {
                // Unlike the other setters, this one has no equality check: assigning the current
                // value again still notifies, emits on EditorDisplayStateStream and runs
                // AfterEditorDisplayStateChanged.
                this.editorDisplayState = value;
                NotifyOfPropertyChange(() => this.EditorDisplayState);
                // IsEditorVisible is derived from this state, so it is announced alongside.
                NotifyOfPropertyChange(() => this.IsEditorVisible);
                // Emitted after the property notifications and before the subclass hook.
                this.editorDisplayStateSubject.OnNext(this.editorDisplayState);
                AfterEditorDisplayStateChanged();
            }
        }

        /// <summary>
        /// The state that ShowLorvinoWithLoadingIfNotInClosingState applies once a download
        /// succeeds; subclasses can override it to use a state other than Lorvino.
        /// </summary>
        public virtual EditorDisplayState LorvinoLoadingDisplayState
        {
            get { return EditorDisplayState.Lorvino; }
        }

        public virtual bool IsEditorVisible
        {
            get
            {
                // True in the plain Lorvino state and in the three save-before-closing states, but
                // false whenever the in-window dialog stack holds any dialog. Example:
                // SaveLorvinoBeforeClosing with one stacked dialog gives false.
                return (this.EditorDisplayState == EditorDisplayState.Lorvino
                   || this.EditorDisplayState == EditorDisplayState.SaveLorvinoBeforeClosing
                   || this.EditorDisplayState == EditorDisplayState.SaveLorvinoBeforeClosingTimeout
                   || this.EditorDisplayState == EditorDisplayState.SaveLorvinoBeforeClosingFailed)
                   && !this.DialogStackViewModel.HasAnyDialog;
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification; nothing in this class reads it.
        /// </summary>
        public bool IsReloadNeeded { get; set; }

        public bool IsFileDialogVisible
        {
            get { return this.isFileDialogVisible; }
            set
            {
                if (this.isFileDialogVisible == value)
                {
                    return;
                }

                this.isFileDialogVisible = value;
                NotifyOfPropertyChange(() => this.IsFileDialogVisible);
                // IsAnyDialogVisible reads this flag, so it is announced too.
                NotifyOfPropertyChange(() => this.IsAnyDialogVisible);
            }
        }

        public virtual bool IsAnyDialogVisible
        {
            get { return this.IsFileDialogVisible || this.DialogStackViewModel.HasAnyDialog; }
        }

        public bool IsCloseRequested
        {
            get { return this.isCloseRequested; }
            set
            {
                if (this.isCloseRequested == value)
                {
                    return;
                }

                this.isCloseRequested = value;
                NotifyOfPropertyChange(() => this.IsCloseRequested);
            }
        }

        public virtual LorvinoOpeningMode OpeningMode
        {
            get { return this.openingMode; }
            set
            {
                // Once the mode is PdfExport it can no longer change, because this check returns
                // before the assignment; the window id and the dialog suppression therefore stay
                // in export form.
                if (this.openingMode == value || this.openingMode == LorvinoOpeningMode.PdfExport)
                {
                    return;
                }

                this.openingMode = value;
                NotifyOfPropertyChange(() => this.OpeningMode);
            }
        }

        public virtual bool IsStartedInPresentMode => this.OpeningMode == LorvinoOpeningMode.Present || this.OpeningMode == LorvinoOpeningMode.RemotePresent;

        public IDialogStackViewModel DialogStackViewModel
        {
            get { return this.dialogStackViewModel; }
        }


        /// <summary>
        /// Disposes the constructor subscriptions and any pending upload subscription. It neither
        /// completes the display-state stream nor closes dialogs; PerformActionBeforeClose does
        /// that.
        /// </summary>
        public virtual void Dispose()
        {
            this.subscriptions.DisposeAll();
            DisposeUploadSyncEventSubscriptionIfNeeded();
        }

        /// <summary>
        /// Requires a non-null LorvinoDescriptor. EditorWindowClosed signals and completes, which
        /// ends every subscription bounded by it. It is then replaced with a fresh subject so the
        /// descriptor can be opened again.
        /// </summary>
        public virtual void PerformActionBeforeClose()
        {
            this.LorvinoDescriptor.LorvinoState.EditorWindowClosed.OnNext(Unit.Default);
            this.LorvinoDescriptor.LorvinoState.EditorWindowClosed.OnCompleted();
            this.LorvinoDescriptor.LorvinoState.EditorWindowClosed = new Subject<Unit>();
            // After this, EditorDisplayState assignments still notify the view but emit nothing on
            // EditorDisplayStateStream.
            this.editorDisplayStateSubject.OnCompleted();
            // Empties the in-window dialog stack so that no stacked dialog stays open after the
            // window closes.
            this.dialogStackViewModel.CloseAll();
        }

        public IObservable<EditorDisplayState> EditorDisplayStateStream
        {
            get { return this.editorDisplayStateSubject; }
        }

        /// <summary>
        /// Export windows show no dialogs. Dialogs for other windows are ignored. Modeless dialogs
        /// always open as separate views. Modal dialogs get their own view only in the plain
        /// Lorvino state. Otherwise they go on the in-window stack, and a dialog that is already
        /// on the stack gets closed.
        /// </summary>
        public virtual void DisplayDialog(IDialogViewModelBase dialog)
        {
            if (this.OpeningMode == LorvinoOpeningMode.PdfExport)
            {
                return;
            }

            if (dialog.ParentWindowId == this.WindowId)
            {
                if (dialog.IsModeless)
                {
                    this.viewManager.ShowModelessDialog(dialog);
                    return;
                }

                if(this.EditorDisplayState == EditorDisplayState.Lorvino)
                {
                    this.viewManager.ShowDialog(dialog);
                    return;
                }

                if (this.dialogStackViewModel.IsDialogVisible(dialog))
                {
                    dialog.Close();
                }
                else
                {
                    this.dialogStackViewModel.PushDialog(dialog);
                }
            }
        }

        protected virtual void HideDialog(IDialogViewModelBase dialog)
        {
            // The stack decides whether this dialog is the top one; unlike DisplayDialog, this
            // call makes no window or mode check.
            this.dialogStackViewModel.PopDialogIfTopmost(dialog);
        }

        /// <summary>
        /// Requires LorvinoDescriptor to be set. Both streams are bounded by
        /// EditorLoadingCompleted, which is itself bounded by EditorWindowClosed, so closing the
        /// window also ends them. These subscriptions are not stored and are not disposed by
        /// Dispose.
        /// </summary>
        public virtual void SubscribeToLorvinoDescriptorForDownloadAndLoadStatus(Action actionToDoAfterDownloadSucceeded)
        {
            var unsubscribeFromLorvinoDescriptorObservablesStream = this.lorvinoDescriptor.LorvinoState.EditorLoadingCompleted.TakeUntilCompletionOrError(this.lorvinoDescriptor.LorvinoState.EditorWindowClosed);

            this.lorvinoDescriptor.LorvinoState.SyncProgress.TakeUntilCompletionOrError(unsubscribeFromLorvinoDescriptorObservablesStream)
                .Subscribe(percentage =>
                {
                    // No ObserveOn here, so the setter runs on whatever thread SyncProgress emits
                    // on.
                    this.DownloadPercentage = percentage;
                });

            this.lorvinoDescriptor.LorvinoState.SyncEventChanged.TakeUntilCompletionOrError(unsubscribeFromLorvinoDescriptorObservablesStream)
                .ObserveOn(this.schedulerHelper.UIScheduler)
                .Subscribe(syncEvent =>
                {
                    HandleSyncResults(syncEvent, actionToDoAfterDownloadSucceeded);
                });
        }

        /// <summary>
        /// Unlike the download variant, this one stores its subscription so that a Succeeded event
        /// can dispose it through DisposeUploadSyncEventSubscriptionIfNeeded.
        /// </summary>
        public void SubscribeToLorvinoDescriptorForUploadStatus(Action actionToDoAfterUploadSucceeded)
        {
            this.uploadSyncSubscription = this.LorvinoDescriptor.LorvinoState.SyncEventChanged
                .TakeUntilCompletionOrError(this.LorvinoDescriptor.LorvinoState.EditorWindowClosed)
                .ObserveOn(this.schedulerHelper.UIScheduler)
                .Subscribe(syncEvent =>
                {
                    HandleSyncResults(syncEvent, actionToDoAfterUploadSucceeded);
                });
        }

        /// <summary>
        /// Every Succeeded event, download or upload, runs the callback, marks the editor online
        /// and drops the upload subscription; only a download also switches to the loading view.
        /// Neither kind of upload failure changes anything here, and result values that are not
        /// listed have no effect.
        /// </summary>
        public virtual void HandleSyncResults(SyncEvent syncEvent, Action actionToDoAfterSucceeded)
        {
            switch (syncEvent.Result)
            {
                case SyncResult.Succeeded:
                {
                    // The callback may be null.
                    actionToDoAfterSucceeded?.Invoke();

                    if (syncEvent.Action == SyncAction.Download)
                    {
                        ShowLorvinoWithLoadingIfNotInClosingState();
                    }

                    SignalConnectionStateChangesToEditor(state: true);
                    // A download success also ends a pending upload subscription, if one exists.
                    DisposeUploadSyncEventSubscriptionIfNeeded();
                    break;
                }

                case SyncResult.DownloadFailed:
                {
                    this.EditorDisplayState = EditorDisplayState.DownloadFailDialog;
                    break;
                }

                case SyncResult.UploadFailed:
                case SyncResult.UploadFailedBecauseOfConflict:
                {
                    break;
                }

                case SyncResult.Cancelled:
                {
                    // A cancelled upload leaves the state as it is; a cancelled download is shown
                    // like a failed one.
                    if (syncEvent.Action == SyncAction.Download)
                    {
                        this.EditorDisplayState = EditorDisplayState.DownloadFailDialog;
                    }
                    break;
                }
            }
        }

        public virtual void ShowLorvinoWithLoadingIfNotInClosingState()
        {
            // Occasionally it can happen, that the initial download succeeds, but the user already triggered the closing of the editor,
            // because either (a) the save retry timeout arrived, and the user clicked on [OK],
            // or (b) the user cancelled the save operation because it failed.
            // We shouldn't show the Lorvino with loading view in this case, because it would close the save in progress dialog.

            if (this.EditorDisplayState != EditorDisplayState.SaveLorvinoBeforeClosing
                && this.EditorDisplayState != EditorDisplayState.SaveLorvinoBeforeClosingTimeout
                && this.EditorDisplayState != EditorDisplayState.SaveLorvinoBeforeClosingFailed)
            {
                // Requires a non-null LorvinoDescriptor through UseLatestThumbnail. The thumbnail
                // is refreshed before the state changes, so it is already set when the loading
                // state is applied.
                UseLatestThumbnail();
                this.EditorDisplayState = LorvinoLoadingDisplayState;
            }
        }

        public virtual void HandleConnectionChanged(bool state)
        {
            if (state == true)
            {
                HandleConnectionRestored();
            }
            else
            {
                HandleConnectionDrops();
            }
        }

        public virtual void HandleConnectionRestored()
        {
            SignalConnectionStateChangesToEditor(state: true);
        }

        public virtual void HandleConnectionDrops()
        {
            SignalConnectionStateChangesToEditor(state: false);
        }

        /// <summary>
        /// With no descriptor set, the connection state is dropped. Nothing in this class applies
        /// the last known state again when a descriptor is set later.
        /// </summary>
        public virtual void SignalConnectionStateChangesToEditor(bool state)
        {
            if (this.LorvinoDescriptor != null)
            {
                this.LorvinoDescriptor.LorvinoState.IsEditorOnline = state;
            }
        }

        private void DisposeUploadSyncEventSubscriptionIfNeeded()
        {
            // Set to null after disposal, so later calls from Dispose or from further Succeeded
            // events do nothing.
            if (this.uploadSyncSubscription != null)
            {
                this.uploadSyncSubscription.Dispose();
                this.uploadSyncSubscription = null;
            }
        }

        /// <summary>
        /// Lets subclasses tie their own subscriptions to Dispose.
        /// </summary>
        protected void AddSubscription(IDisposable subscription)
        {
            this.subscriptions.Add(subscription);
        }

        /// <summary>
        /// Runs after the LorvinoDescriptor notification, and only when a different instance was
        /// assigned.
        /// </summary>
        protected virtual void AfterLorvinoDescriptorChanged()
        {
        }

        protected virtual void AfterEditorDisplayStateChanged()
        {
        }

        public void UseLatestThumbnail()
        {
            // Requires a non-null LorvinoDescriptor. If there is no cached thumbnail, the current
            // one is kept rather than cleared.
            var thumbnailUri = this.thumbnailImageCache.GetLatestCachedPreviewThumbnail(this.LorvinoDescriptor.Lid);

            if (thumbnailUri != null)
            {
                this.Thumbnail = thumbnailUri;
            }
        }

        public virtual void CloseAnyway()
        {
            // These three methods pass the request unchanged to the closing handler.
            editorClosingHandler.CloseAnyway();
        }

        public void GoBackToEditor()
        {
            editorClosingHandler.GoBackToEditor();
        }

        public void RetrySave()
        {
            editorClosingHandler.RetrySave();
        }

        /// <summary>
        /// A null callback is replaced with a no-op so the result can always be reported. When the
        /// handler allows closing, PerformActionBeforeClose runs before HandleEditorClosing, so
        /// EditorWindowClosed has fired and the dialogs are closed by the time the handler reacts.
        /// That path needs LorvinoDescriptor to be set. The callback is called in both cases, after
        /// those steps.
        /// </summary>
        public override void CanClose(Action<bool> closeCallback)
        {
            closeCallback = closeCallback ?? (_ => { });

            var canClose = editorClosingHandler.CanClose();
            if (canClose)
            {
                PerformActionBeforeClose();
                editorClosingHandler.HandleEditorClosing();
            }
            closeCallback(canClose);
        }
    }
}
