/*
 * Drives the editor's display states for a presentation. CreateMappings extends the base table
 * that maps each EditorDisplayState to a handler, which takes the OpenLorvinoArgs and returns the
 * next state. The two public Start methods first subscribe the view model to descriptor status and
 * then enter the table through TransitionState. Opening an editor goes through
 * HandleExistingEditor, which asks the initial-state lookup and may refresh the online version
 * once. Upload states queue a priority upload command on the sync manager, and the conflict states
 * refresh the descriptor from the server and map the resolver's choice to the next state.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using NorbeTia.Interfaces;
using NorbeTia.Models;
using NorbeTia.ViewModels.Interfaces;
using JalleRio.Windows.Common.Factory;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.Utils.Sync.CreationArgs;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace NorbeTia.Utils.Lorvino
{
    public class CoreEditorStateMachine : EditorStateMachine, ICoreEditorStateMachine
    {
        /// <summary>
        /// Used only by HandleExistingEditor, which may call it twice for one opening.
        /// </summary>
        private readonly IInitialEditorStateLookup initialEditorStateLookup;
        private readonly ICoreConflictResolver conflictResolver;
        /// <summary>
        /// Kept here as well as passed to the base, because CoeditStartUpload queues its upload
        /// command on it directly.
        /// </summary>
        private readonly ISyncManager syncManager;
        private readonly ILorvinoXmlService lorvinoXmlService;
        private readonly ILorvinoService lorvinoService;
        private readonly IRemoteLorvinoProcessor remoteLorvinoProcessor;
        /// <summary>
        /// Builds the upload command queued by CoeditStartUpload, and so also by Upload and
        /// UploadResume.
        /// </summary>
        private readonly IObjectFactory<ISyncCommand, UploadCommandCreationArgs> uploadCommandFactory;

        public CoreEditorStateMachine(IInitialEditorStateLookup initialEditorStateLookup,
            ICoreConflictResolver conflictResolver, ISyncManager syncManager,
            IObjectFactory objectFactory,
            ILorvinoXmlService lorvinoXmlService, IViewManager viewManager,
            IStructuredLogging structuredLogging, IConnectionHealthChecker connectionHealthChecker,
            ILorvinoService lorvinoService, IDialogDisplayer dialogDisplayer, IRemoteLorvinoProcessor remoteLorvinoProcessor,
            IObjectFactory<ISyncCommand, UploadCommandCreationArgs> uploadCommandFactory, I18n i18n)
            : base(syncManager, objectFactory, viewManager, structuredLogging, connectionHealthChecker,
                dialogDisplayer, i18n)
        {
            this.initialEditorStateLookup = initialEditorStateLookup;
            this.conflictResolver = conflictResolver;
            this.syncManager = syncManager;
            this.lorvinoXmlService = lorvinoXmlService;
            this.lorvinoService = lorvinoService;
            this.remoteLorvinoProcessor = remoteLorvinoProcessor;
            this.uploadCommandFactory = uploadCommandFactory;
        }

        /// <summary>
        /// The view model is subscribed before the transition starts, so status changes raised once
        /// the download begins already reach ReloadEditor.
        /// </summary>
        public async Task StartDownloading(ICoreEditorViewModel editorViewModel)
        {
            var args = new OpenLorvinoArgs
            {
                EditorViewModel = editorViewModel,
                LorvinoDescriptor = editorViewModel.LorvinoDescriptor
            };

            editorViewModel.SubscribeToLorvinoDescriptorForDownloadAndLoadStatus(
                editorViewModel.ReloadEditor);

            await TransitionState(args, EditorDisplayState.StartDownloadLorvino);
        }

        /// <summary>
        /// Same pattern as StartDownloading, but it wires upload status to
        /// NotifyOtherEditorsAboutChanges and enters the table at CoeditStartUpload.
        /// </summary>
        public async Task StartUploadingCoeditOfflineChanges(ICoreEditorViewModel editorViewModel)
        {
            var args = new OpenLorvinoArgs
            {
                EditorViewModel = editorViewModel,
                LorvinoDescriptor = editorViewModel.LorvinoDescriptor
            };

            editorViewModel.SubscribeToLorvinoDescriptorForUploadStatus(
                editorViewModel.NotifyOtherEditorsAboutChanges);

            await TransitionState(args, EditorDisplayState.CoeditStartUpload);
        }

        /// <summary>
        /// Entries set as dictionary[a] = dictionary[b] copy the delegate held at b at that moment,
        /// so replacing b later does not change a. The Upload handler instead looks up
        /// CoeditStartUpload each time it runs.
        /// </summary>
        public override Dictionary<EditorDisplayState, Func<OpenLorvinoArgs, Task<EditorDisplayState>>> CreateMappings()
        {
            var dictionary = base.CreateMappings();

            // A newly opened editor picks its first state from the initial-state lookup, with one
            // online-version retry.
            dictionary[EditorDisplayState.GetInitialState] = async args => await HandleExistingEditor(args);

            // The lookup's fall-back is an up-to-date presentation, which is loaded as it is; a
            // reload the page asked for is made when the presentation is shown again (SetEditorState).
            dictionary[EditorDisplayState.CheckForNewVersion] = async args => await Task.FromResult(args.EditorViewModel.LorvinoLoadingDisplayState);
            dictionary[EditorDisplayState.ReloadNeeded] = dictionary[EditorDisplayState.CheckForNewVersion];

            // An older downloaded version is offered in the old-version dialogs: offline it can
            // be edited, online it can only be viewed or the newer version downloaded.
            dictionary[EditorDisplayState.LocalLorvino] = dictionary[EditorDisplayState.OldLorvinoVersionSelectedWithOfflineEditorDialog];
            dictionary[EditorDisplayState.OfflinePolicyEditBlocked] = dictionary[EditorDisplayState.OldLorvinoVersionSelectedWithOnlineViewerDialog];

            // After a conflict dialog the editor waits for the synchronization it started.
            dictionary[EditorDisplayState.AwaitAction] = dictionary[EditorDisplayState.WaitingForDownload];

            // Only queues the upload and moves to CoeditUploadProgress. It does not wait for the
            // upload to finish. The true flag is passed to UploadCommandCreationArgs together with
            // the descriptor.
            dictionary[EditorDisplayState.CoeditStartUpload] = async args =>
            {
                var lorvinoDescriptor = args.LorvinoDescriptor;
                var command = uploadCommandFactory.Create(new UploadCommandCreationArgs(lorvinoDescriptor, true));

                syncManager.AddPriorityCommand(command);

                return await Task.FromResult(EditorDisplayState.CoeditUploadProgress);
            };

            // A pending upload, running or still queued, is made in the same way, while the local
            // presentation, the newest, is shown.
            dictionary[EditorDisplayState.Upload] = async args =>
            {
                // The CoeditUploadProgress state this returns is discarded, so the editor shows
                // the presentation while the upload runs.
                await dictionary[EditorDisplayState.CoeditStartUpload](args);

                return args.EditorViewModel.LorvinoLoadingDisplayState;
            };
            dictionary[EditorDisplayState.UploadResume] = dictionary[EditorDisplayState.Upload];

            // Refreshes the local descriptor from the server before the conflict is resolved. When
            // the remote lookup returns null, the old descriptor is kept and the flow still goes
            // to Conflict.
            dictionary[EditorDisplayState.FinalizeWaitingCoeditUpload] = async args =>
            {
                var remoteLorvino = await lorvinoService.GetRemoteLorvinoAsync(args.LorvinoDescriptor.Oid);

                if (remoteLorvino != null)
                {
                    remoteLorvinoProcessor.UpdateLorvinoDescriptor(remoteLorvino, args.LorvinoDescriptor);
                }

                return await Task.FromResult(EditorDisplayState.Conflict);
            };

            dictionary[EditorDisplayState.Conflict] = async args =>
            {
                var resolution = await conflictResolver.ResolveConflictInEditorAsync(args.EditorViewModel.LorvinoDescriptor);
                // Cancel and KeepBoth wait for synchronization, KeepOfflineVersion queues the
                // local copy for upload again, and KeepOnlineVersion shows the presentation.
                var resolutionMappings = new Dictionary<CoreConflictResolutionStrategy, EditorDisplayState>
                {
                    {CoreConflictResolutionStrategy.Cancel, EditorDisplayState.AwaitAction},
                    {CoreConflictResolutionStrategy.KeepBoth, EditorDisplayState.AwaitAction},
                    {CoreConflictResolutionStrategy.KeepOfflineVersion, EditorDisplayState.UploadResume},
                    {CoreConflictResolutionStrategy.KeepOnlineVersion, args.EditorViewModel.LorvinoLoadingDisplayState}
                };

                // A strategy value outside these four keys makes the indexer throw
                // KeyNotFoundException.
                return resolutionMappings[resolution];
            };

            return dictionary;
        }

        /// <summary>
        /// Retry from the lookup gets one retry, after the online version has been fetched. A
        /// second Retry, or a failed fetch, falls back to the view model's loading state.
        /// </summary>
        private async Task<EditorDisplayState> HandleExistingEditor(OpenLorvinoArgs args)
        {
            var intitialState = await initialEditorStateLookup.GetInitialEditorStateAsync(args);

            if (intitialState == EditorDisplayState.Retry)
            {
                // A slow fetch is cut off after two seconds, and the TimeoutException is turned
                // into an empty ServiceRequestResult. Other exceptions from the call are not
                // caught here.
                var timeoutResult = await lorvinoXmlService.GetOnlineLorvinoXmlVersionAsync(args.LorvinoDescriptor.Oid)
                    .ToObservable()
                    .Timeout(TimeSpan.FromSeconds(2))
                    .Catch((TimeoutException ex) => Observable.Return(new ServiceRequestResult<OnlineLorvinoXmlVersionResult>()));

                if (!timeoutResult.IsValidResult())
                {
                    return args.EditorViewModel.LorvinoLoadingDisplayState;
                }

                // Stores the fetched version on the descriptor, so the second lookup decides with
                // it.
                args.LorvinoDescriptor.OnlineVersion = timeoutResult.Content.Version;

                intitialState = await initialEditorStateLookup.GetInitialEditorStateAsync(args);
            }

            // There is no loop: Retry is never returned from here.
            return intitialState == EditorDisplayState.Retry
                ? args.EditorViewModel.LorvinoLoadingDisplayState
                : intitialState;
        }

        protected override void SetEditorState(OpenLorvinoArgs args, EditorDisplayState nextState)
        {
            // Reloads the editor before the base switches back to the presentation, only when the
            // view model says a reload is needed.
            if (nextState == EditorDisplayState.Lorvino && args.EditorViewModel.IsReloadNeeded)
            {
                (args.EditorViewModel as ICoreEditorViewModel)?.ReloadEditor();
            }

            // The base runs for every state, after the optional reload. If the view model is not
            // an ICoreEditorViewModel, no reload is made.
            base.SetEditorState(args, nextState);
        }

        /// <summary>
        /// Only the Present opening mode acts here, by starting a remote presentation. Other modes,
        /// and view models that are not ICoreEditorViewModel, leave the editor as it is.
        /// </summary>
        protected virtual void HandleEditorAlreadyOpenedState(OpenLorvinoArgs args, IEditorViewModel editorViewModel)
        {
            if (args.OpeningMode == LorvinoOpeningMode.Present)
            {
                (editorViewModel as ICoreEditorViewModel)?.StartRemotePresentation();
            }
        }
    }
}
