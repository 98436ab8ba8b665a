/*
 * Drives a JavaScript page editor for a Lorvino and relays LorvinoOpeningMode values to its own
 * observers. Page actions are sent as JavascriptCall objects through the JavascriptCall overload
 * of OnNext, which is a different method from the opening-mode OnNext defined here. When the
 * descriptor changes, privacy, title and reload-needed changes are wired to page calls, the
 * display name and the reload state. When the connection comes back in coedit mode, a save is sent
 * if one is needed and the conflict checker's verdict is awaited. The verdict then picks one
 * outcome: signal the connection, start a download, upload offline changes, or show the conflict
 * sidebar.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using NorbeTia.Interfaces;
using NorbeTia.Models;
using NorbeTia.ViewModels.Interfaces;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace NorbeTia.ViewModels
{
    public class CoreEditorViewModel : CefEditorViewModel, ICoreEditorViewModel, ILorvinoViewModel, IObserver<LorvinoOpeningMode>
    {
        /// <summary>
        /// Used in one place, the reconnect check; its CoreCoeditConflictState result picks the
        /// branch in HandleConnectionRestoreInCoeditMode.
        /// </summary>
        private readonly ICoreCoeditConflictChecker coeditConflictResolver;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        /// <summary>
        /// Given this view model itself to start either a download of the online version or an
        /// upload of offline coedit changes.
        /// </summary>
        private readonly ICoreEditorStateMachine editorStateMachine;
        private readonly ILorvinoStore lorvinoStore;
        private readonly ILorvinoListViewModel lorvinoListViewModel;
        private readonly ISyncManager syncManager;
        private readonly IStructuredLogging structuredLogging;

        /// <summary>
        /// Observers registered through Subscribe; OnNext, OnError and OnCompleted for
        /// LorvinoOpeningMode all pass their calls on to this one list.
        /// </summary>
        private readonly List<IObserver<LorvinoOpeningMode>> openModeObservers;

        /// <summary>
        /// Keeps the coedit and logging services and passes the shared window, dialog and thumbnail
        /// services to the base class; connectionHealthChecker goes to both, since it is also read
        /// here for IsEditorOnline.
        /// </summary>
        public CoreEditorViewModel(
            ITranslationManager translationManager,
            IEditorClosingHandler editorClosingHandler,
            IDialogDisplayer dialogDisplayer,
            IViewManager viewManager,
            ICoreCoeditConflictChecker coeditConflictResolver,
            IConnectionHealthChecker connectionHealthChecker,
            ICoreEditorStateMachine editorStateMachine,
            ILorvinoStore lorvinoStore,
            ILorvinoListViewModel lorvinoListViewModel,
            ISyncManager syncManager,
            IStructuredLogging structuredLogging,
            IThumbnailImageCache thumbnailImageCache,
            IDialogStackViewModel dialogStackViewModel,
            ISchedulerHelper schedulerHelper
            ) : base(
            editorClosingHandler,
            dialogDisplayer,
            viewManager,
            connectionHealthChecker,
            thumbnailImageCache,
            dialogStackViewModel,
            schedulerHelper
            )
        {
            this.coeditConflictResolver = coeditConflictResolver;
            this.connectionHealthChecker = connectionHealthChecker;
            this.editorStateMachine = editorStateMachine;
            this.syncManager = syncManager;
            this.lorvinoStore = lorvinoStore;
            this.lorvinoListViewModel = lorvinoListViewModel;
            this.structuredLogging = structuredLogging;

            openModeObservers = new List<IObserver<LorvinoOpeningMode>>();
        }

        /// <summary>
        /// The id of the editor window, which makes the window manager host the editor in a tracked
        /// editor window.
        /// </summary>
        public string Id => WindowId.Value;

        #region Overrides

        /// <summary>
        /// The editor also counts as visible while an online or offline notification is shown over
        /// it, or while its coedit changes upload, and not only in the states the base class treats
        /// as visible.
        /// </summary>
        public override bool IsEditorVisible
        {
            get
            {
                return base.IsEditorVisible
                    || EditorDisplayState == EditorDisplayState.OnlineNotificationDisplayed
                    || EditorDisplayState == EditorDisplayState.OfflineNotificationDisplayed
                    || EditorDisplayState == EditorDisplayState.CoeditUploadProgress;
            }
        }

        /// <summary>
        /// Values sent to the opening-mode OnNext, including the RemotePresent sent by
        /// StartRemotePresentation, reach observers added here.
        /// </summary>
        public IDisposable Subscribe(IObserver<LorvinoOpeningMode> observer)
        {
            return ObserverExtensions.SubscribeObserver(openModeObservers, observer);
        }

        public void OnNext(LorvinoOpeningMode value)
        {
            ObserverExtensions.CallOnNexts(openModeObservers, value);
        }

        /// <summary>
        /// OnError and OnCompleted are explicit implementations, so they are relayed only when
        /// called through an IObserver&lt;LorvinoOpeningMode&gt; reference.
        /// </summary>
        void IObserver<LorvinoOpeningMode>.OnError(Exception error)
        {
            ObserverExtensions.CallOnErrors(openModeObservers, error);
        }

        void IObserver<LorvinoOpeningMode>.OnCompleted()
        {
            ObserverExtensions.CallOnCompleted(openModeObservers);
        }

        /// <summary>
        /// With a null descriptor nothing is wired; otherwise each new descriptor gets its own
        /// subscriptions through AddSubscription.
        /// </summary>
        protected override void AfterLorvinoDescriptorChanged()
        {
            base.AfterLorvinoDescriptorChanged();
            if (LorvinoDescriptor != null)
            {
                // Seeds the online flag from the connection state at the moment the descriptor is
                // set.
                LorvinoDescriptor.LorvinoState.IsEditorOnline = connectionHealthChecker.IsOnline;
                AddSubscription(LorvinoDescriptor.OnPropertyChanges(x => x.PrivacyLevel).Subscribe(_ => SetLorvinoToLocal()));
                AddSubscription(LorvinoDescriptor.OnPropertyChanges(x => x.Title).Subscribe(_ => UpdateDisplayName()));
                // A reload-needed signal only sets the flag and display state; ReloadEditor is
                // what reloads the page and clears the flag.
                AddSubscription(LorvinoDescriptor.LorvinoState.LorvinoReloadNeeded.Subscribe(_ =>
                {
                    IsReloadNeeded = true;
                    EditorDisplayState = EditorDisplayState.ReloadNeeded;
                }));
            }
        }

        /// <summary>
        /// LorvinoDescriptor is read without a null check, so a descriptor must be set; the coedit
        /// path is started without awaiting, so this returns before the conflict check ends.
        /// </summary>
        public override void HandleConnectionRestored()
        {
            if (LorvinoDescriptor.LorvinoState.IsCoeditEnabled)
                HandleConnectionRestoreInCoeditMode().Forget();
            else
                base.HandleConnectionRestored();
        }
        #endregion Overrides

        public virtual async Task HandleConnectionRestoreInCoeditMode()
        {
            // The save call for pending edits is sent before the online comparison starts.
            SaveLorvinoIfNeeded();
            var coeditState = await coeditConflictResolver.CheckForOnlineChanges(LorvinoDescriptor);
            switch (coeditState)
            {
                // Only this branch calls SignalConnectionStateChangesToEditor(true) here.
                case CoreCoeditConflictState.NoConflict:
                    HideCoeditNotificationSidebar();
                    SignalConnectionStateChangesToEditor(true);
                    break;

                case CoreCoeditConflictState.DownloadOnlineVersion:
                    structuredLogging.Create(ActionLogFieldValues.CoeditOnlineChanges, ObjectLogFieldValues.Presentation, TriggerLogFieldValues.Machine).WithLorvinoIds(LorvinoDescriptor).Log();
                    HideCoeditNotificationSidebar();
                    await editorStateMachine.StartDownloading(this);
                    break;

                case CoreCoeditConflictState.UploadOfflineVersion:
                    structuredLogging.Create(ActionLogFieldValues.Upload, ObjectLogFieldValues.Presentation, TriggerLogFieldValues.Machine).WithLorvinoIds(LorvinoDescriptor).Log();
                    HideCoeditNotificationSidebar();
                    await editorStateMachine.StartUploadingCoeditOfflineChanges(this);
                    break;

                // The conflict sidebar is shown without starting any download or upload.
                case CoreCoeditConflictState.Conflict:
                    structuredLogging.Create(ActionLogFieldValues.CoeditSyncConflict, ObjectLogFieldValues.Presentation, TriggerLogFieldValues.Coedit).WithLorvinoIds(LorvinoDescriptor).Log();
                    ShowCoeditConflictSidebar();
                    break;

                // Any CoreCoeditConflictState value without a case above throws.
                default:
                    throw new NotImplementedException($"CoeditConflictState.{coeditState} is not implemented.");
            }
        }

        /// <summary>
        /// Takes the same download path as the DownloadOnlineVersion branch, but logs a different
        /// action and leaves the sidebar as it is.
        /// </summary>
        public async Task DiscardLocalChangesOfCoeditLorvinoAsync()
        {
            structuredLogging.Create(ActionLogFieldValues.CoeditApplyOnlineChangesOnly, ObjectLogFieldValues.Presentation, TriggerLogFieldValues.Machine).WithLorvinoIds(LorvinoDescriptor).Log();
            await editorStateMachine.StartDownloading(this);
        }

        public void NotifyOtherEditorsAboutChanges()
        {
            OnNext(new JavascriptCall { Code = "document['main'].reloadEditorInCollab();" });
        }

        public virtual void SaveLorvinoIfNeeded()
        {
            // The IsSaveNeeded flag is only read here, not cleared.
            if (LorvinoDescriptor.LorvinoState.IsSaveNeeded)
            {
                OnNext(new JavascriptCall { Code = "document['main'].save();" });
            }
        }

        public override void ReloadEditor()
        {
            // window.location.replace loads BrowserUrl in place of the current page, without
            // adding a history entry.
            OnNext(new JavascriptCall { Code = $"window.location.replace('{BrowserUrl}');" });
            // Cleared as soon as the call is sent, not once the page has reloaded.
            IsReloadNeeded = false;
        }

        /// <summary>
        /// An editor that is already open is reused; asked to present, or to present remotely, it
        /// starts the remote presentation, otherwise nothing happens.
        /// </summary>
        public override void HandleEditorOpenRequest(LorvinoOpeningMode openingMode)
        {
            if (openingMode == LorvinoOpeningMode.Present || openingMode == LorvinoOpeningMode.RemotePresent)
            {
                StartRemotePresentation();
            }
        }

        public virtual void StartRemotePresentation()
        {
            // Opening-mode observers hear RemotePresent before the page is told to start
            // presenting.
            OnNext(LorvinoOpeningMode.RemotePresent);
            var jsCall = $"document['main'].startRemotePresentation();";
            OnNext(new JavascriptCall { Code = jsCall });
        }

        public virtual void SetLorvinoToLocal()
        {
            // The boolean reaches the page as a quoted lower-case string; for example,
            // IsCurrentlyLocal() returning true gives setLorvinoToLocal('true').
            var jsCall = $"document['main'].setLorvinoToLocal('{LorvinoDescriptor.IsCurrentlyLocal().ToString().ToLower()}');";
            OnNext(new JavascriptCall { Code = jsCall });
        }

        public override void SignalConnectionStateChangesToEditor(bool state)
        {
            // The base handling runs first; then the page gets hasConnection('true') or
            // hasConnection('false') as a string, not a JavaScript boolean.
            base.SignalConnectionStateChangesToEditor(state);

            var jsCall = $"document['main'].hasConnection('{state.ToString().ToLower()}');";
            OnNext(new JavascriptCall { Code = jsCall });
        }

        public void ShowCoeditOfflineSidebar()
        {
            // The three sidebar calls name global page functions, unlike the other calls, which go
            // through document['main'].
            OnNext(new JavascriptCall { Code = "showOfflineSidebar();" });
        }

        public virtual void ShowCoeditConflictSidebar()
        {
            OnNext(new JavascriptCall { Code = "showConflictSidebar();" });
        }

        public virtual void HideCoeditNotificationSidebar()
        {
            OnNext(new JavascriptCall { Code = "hideSidebar();" });
        }

        private void UpdateDisplayName()
        {
            DisplayName = LorvinoDescriptor.Title;
        }
    }
}
