/*
 * Holds a lorvino's runtime, unsaved state and exposes it as Rx streams for editor and sync code.
 * BehaviorSubjects back save state, sync progress and sync events, so a new subscriber first
 * receives the latest value, while the plain Subjects deliver only what is pushed after
 * subscribing. Save state flows one way: SignalSaveStateChange, or the XmlSaveNeeded and
 * PreviewSaveNeeded setters, push into the save subject, and IsSaveNeeded, SaveStateStream and
 * SaveNeededStream read from it.
 */
namespace JalleRio.Windows.Core.Models.Lorvino
{
    using System;
    using System.Collections.Generic;
    using System.Reactive;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using Common.Models;
    using Platform;
    using Sync;

    public class LorvinoState
    {
        private readonly BehaviorSubject<LorvinoSaveState> saveStreamSubject;

        private readonly Subject<bool> isRemoteSessionOngoingSubject;

        private readonly ISubject<double> syncProgress;

        private readonly ISubject<SyncEvent> syncEvent;

        private bool isRemoteSessionOngoing;
        private Subject<Unit> editorLoadingCompleted;

        public LorvinoState()
        {
            // Start values a late subscriber sees before any signal: progress 0 and a None/None
            // sync event.
            this.syncProgress = new BehaviorSubject<double>(0);
            this.syncEvent = new BehaviorSubject<SyncEvent>(new SyncEvent(SyncAction.None, SyncStatus.None));

            this.IsEditorHtmlLoaded = new Subject<bool>();
            this.MediaUploaded = new Subject<UploadMediaEntity>();
            this.MediaListUploaded = new Subject<IDictionary<string, UploadMediaEntity>>();
            this.LorvinoReloadNeeded = new Subject<Unit>();
            this.editorLoadingCompleted = new Subject<Unit>();
            this.EditorWindowClosed = new Subject<Unit>();

            this.isRemoteSessionOngoingSubject = new Subject<bool>();
            // Starts at None, which counts as not needing a save.
            this.saveStreamSubject = new BehaviorSubject<LorvinoSaveState>(LorvinoSaveState.None);
        }

        public IObservable<double> SyncProgress => this.syncProgress;

        public IObservable<SyncEvent> SyncEventChanged => this.syncEvent;

        /// <summary>
        /// Bool true when Editor's loading (or reloading) has completed.
        /// </summary>
        public Subject<bool> IsEditorHtmlLoaded { get; set; }

        public Subject<UploadMediaEntity> MediaUploaded { get; set; }

        public Subject<IDictionary<string, UploadMediaEntity>> MediaListUploaded { get; set; }

        public Subject<Unit> LorvinoReloadNeeded { get; set; }

        public IObservable<Unit> EditorLoadingCompleted => this.editorLoadingCompleted;

        public bool SaveNeededByCollabCommand { get; set; }

        /// <summary>
        /// Reads the current save state: Dirty, or any value other than Saved and None, means a
        /// save is needed.
        /// </summary>
        public bool IsSaveNeeded
        {
            get
            {
                LorvinoSaveState lorvinoSaveState = this.saveStreamSubject.Value;
                return lorvinoSaveState != LorvinoSaveState.Saved && lorvinoSaveState != LorvinoSaveState.None;
            }
        }

        public IObservable<LorvinoSaveState> SaveStateStream => this.saveStreamSubject;

        /// <summary>
        /// Whether a save is needed, as IsSaveNeeded reads it, on every save state change.
        /// </summary>
        public IObservable<bool> SaveNeededStream => this.saveStreamSubject.Select(state => state != LorvinoSaveState.Saved && state != LorvinoSaveState.None);

        public void SignalSaveStateChange(LorvinoSaveState saveState)
        {
            this.saveStreamSubject.OnNext(saveState);
        }

        private bool xmlSaveNeeded;
        private bool previewSaveNeeded;

        /// <summary>
        /// The editor's own record of unsaved XML and preview. Either one makes the presentation
        /// dirty; once neither is left it counts as saved.
        /// </summary>
        public bool XmlSaveNeeded
        {
            get { return this.xmlSaveNeeded; }
            // Signals on every assignment, even an unchanged one. For example, Xml true with
            // Preview false emits Dirty; then setting Xml false emits Saved.
            set { this.xmlSaveNeeded = value; this.SignalEditorSaveState(); }
        }

        public bool PreviewSaveNeeded
        {
            get { return this.previewSaveNeeded; }
            set { this.previewSaveNeeded = value; this.SignalEditorSaveState(); }
        }

        private void SignalEditorSaveState()
        {
            this.SignalSaveStateChange(this.xmlSaveNeeded || this.previewSaveNeeded ? LorvinoSaveState.Dirty : LorvinoSaveState.Saved);
        }

        public bool IsRemoteSessionOngoing
        {
            get
            {
                return this.isRemoteSessionOngoing;
            }

            // Pushes every assignment to IsRemoteSessionOngoingChanged, repeated values included.
            set
            {
                this.isRemoteSessionOngoing = value;
                this.isRemoteSessionOngoingSubject.OnNext(value);
            }
        }

        public IObservable<bool> IsRemoteSessionOngoingChanged => this.isRemoteSessionOngoingSubject;

        public ISubject<Unit> EditorWindowClosed { get; set; }

        public bool IsCoeditEnabled { get; set; }

        public bool IsEditorOnline { get; set; }

        /// <summary>
        /// True only when co-editing is enabled and the editor is online.
        /// </summary>
        public bool IsCoeditEnabledAndOnline => this.IsCoeditEnabled && this.IsEditorOnline;

        public bool DoNotNotifyOnlineBrowsersAtNextUpload { get; set; }

        public Fid FolderToAddAfterUpload { get; set; }

        public string DeepLinkingParameters { get; set; }

        /// <summary>
        /// Puts the save state back to None and clears the remote-session and collab flags; the
        /// remote-session field is written directly, so IsRemoteSessionOngoingChanged emits nothing
        /// here.
        /// </summary>
        public void OnLorvinoOpening()
        {
            this.saveStreamSubject.OnNext(LorvinoSaveState.None);
            this.isRemoteSessionOngoing = false;
            this.SaveNeededByCollabCommand = false;
        }

        /// <summary>
        /// Signals the current loading subject once and completes it; EditorLoadingCompleted
        /// returns the replacement afterwards, so code waiting for a later load must read the
        /// property again after this call.
        /// </summary>
        public void SetEditorLoadingCompleted()
        {
            this.editorLoadingCompleted.OnNext(Unit.Default);
            this.editorLoadingCompleted.OnCompleted();

            // Establish a new editor canvas-loaded signal for a potential future reload.
            this.editorLoadingCompleted = new Subject<Unit>();
        }

        /// <summary>
        /// Backed by a BehaviorSubject, so the last progress value is replayed to new subscribers.
        /// </summary>
        public void SignalSyncProgress(double progress)
        {
            this.syncProgress.OnNext(progress);
        }

        public void SignalSyncEvent(SyncEvent @event)
        {
            this.syncEvent.OnNext(@event);
        }
    }
}
