/*
 * Opens an editor window for a Lorvino by running a table of display states, where each state maps
 * to an async handler that does one step and returns the next state. StartOpening enters at
 * CreateWindow. That handler opens or focuses the view, logs the start and subscribes to the view
 * model's EditorDisplayStateStream, so each state the view model publishes is fed back into
 * TransitionState. Every transition refreshes args.IsOnline, runs the handler and hands the
 * returned state to SetEditorState. One OpenLorvinoArgs instance is shared and mutated by every
 * step of a single opening.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    public class EditorStateMachine : IEditorStateMachine
    {
        private readonly ISyncManager syncManager;
        private readonly IObjectFactory syncCommandFactory;
        private readonly IViewManager viewManager;
        private readonly IStructuredLogging structuredLogging;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly IDialogDisplayer dialogDisplayer;
        private readonly I18n i18n;
        /// <summary>
        /// Built once in the constructor. A state with no entry, such as NotOpened or
        /// DownloadProgress, has no handler, so TransitionState silently ignores it.
        /// </summary>
        private readonly Dictionary<EditorDisplayState, Func<OpenLorvinoArgs, Task<EditorDisplayState>>> editorStateTransitions;

        public EditorStateMachine(
            ISyncManager syncManager, 
            IObjectFactory syncCommandFactory, 
            IViewManager viewManager, 
            IStructuredLogging structuredLogging, 
            IConnectionHealthChecker connectionHealthChecker, 
            IDialogDisplayer dialogDisplayer, 
            I18n i18N)
        {
            this.syncManager = syncManager;
            this.syncCommandFactory = syncCommandFactory;
            this.viewManager = viewManager;
            this.structuredLogging = structuredLogging;
            this.connectionHealthChecker = connectionHealthChecker;
            this.dialogDisplayer = dialogDisplayer;
            this.i18n = i18N;
            // CreateMappings is virtual and called from this constructor, so an override runs
            // before a derived class's constructor body and cannot rely on that class's fields.
            this.editorStateTransitions = CreateMappings();
        }

        /// <summary>
        /// Each handler receives the shared args and returns the state to store next. Handlers with
        /// nothing to await wrap their result in Task.FromResult.
        /// </summary>
        public virtual Dictionary<EditorDisplayState, Func<OpenLorvinoArgs, Task<EditorDisplayState>>> CreateMappings()
        {
            var res = new Dictionary<EditorDisplayState, Func<OpenLorvinoArgs, Task<EditorDisplayState>>>();
            res.Add(EditorDisplayState.CreateWindow, async args =>
            {
                // A request that is not presentable stops here, before any view is opened, logged
                // or subscribed to.
                if (!args.IsPresentable)
                {
                    return EditorDisplayState.NotOpened;
                }

                // Try to open the Lorvino or find an existing Lorvino and focus it
                var result = OpenLorvino(args);

                // For a view that is already open, the request goes to its existing view model
                // with the opening mode. NotOpened is returned and no new stream subscription is
                // added.
                if (result.AlreadyOpened)
                {
                    result.EditorViewModel.HandleEditorOpenRequest(args.OpeningMode);
                    return EditorDisplayState.NotOpened;
                }

                // Notify the observers that the Lorvino is being opened
                args.LorvinoDescriptor.LorvinoState.OnLorvinoOpening();

                this.structuredLogging
                    .Create(ActionLogFieldValues.PRST_STRT, ObjectLogFieldValues.LORVINO, TriggerLogFieldValues.USR)
                    .WithLorvinoIds(args.LorvinoDescriptor)
                    .WithDetailedLorvinoInfo(args.LorvinoDescriptor)
                    .WithField("opening_mode", args.OpeningMode.Description(), false)
                    .WithFieldIf(IsOnboardingLorvino(args.LorvinoDescriptor), "is_onboarding", true.ToString(), false)
                    .Log();

                // The view model must be stored on args before the subscription and before
                // SetEditorState runs, because SetEditorState does nothing while EditorViewModel
                // is null.
                args.EditorViewModel = result.EditorViewModel;

                args.EditorViewModel.SubscribeToLorvinoDescriptorForDownloadAndLoadStatus(null);

                // Create an observer which waits for the window display state change, and start the next transition
                args.EditorViewModel.EditorDisplayStateStream.Subscribe(async stateToGo =>
                {
                    // Every state the view model publishes starts the next transition with the
                    // same args, which keeps the opening sequence going after this handler
                    // returns.
                    await TransitionState(args, stateToGo);
                });

                // SetEditorState then writes GetInitialState onto the new view model.
                return await Task.FromResult(EditorDisplayState.GetInitialState);
            });

            res.Add(EditorDisplayState.StartDownloadLorvino, async args =>
            {
                // The download is queued as a priority command and DownloadProgress is returned at
                // once, without waiting for the command to run.
                var cmd = syncCommandFactory.CreateDownloadCommand(args.LorvinoDescriptor);
                syncManager.AddPriorityCommand(cmd);
                return await Task.FromResult(EditorDisplayState.DownloadProgress);
            });

            res.Add(EditorDisplayState.WaitingForDownload, async args =>
            {
                // Unlike StartDownloadLorvino, this handler waits for the priority sync to finish
                // before it reports DownloadProgress.
                await syncManager.AddPrioritySynchronizationAsync(args.LorvinoDescriptor);
                // If args.SyncResult is Succeeded when this returns, SetEditorState replaces
                // DownloadProgress with the view model's loading state.
                return await Task.FromResult(EditorDisplayState.DownloadProgress);
            });

            res.Add(EditorDisplayState.CloseLorvino, async args =>
            {
                // The window close is requested first, then NotOpened is returned as the final
                // state.
                args.EditorViewModel.TryClose();
                return await Task.FromResult(EditorDisplayState.NotOpened);
            });

            res.Add(EditorDisplayState.DownloadFailDialog, async args =>
            {
                // The cancel button label depends on one condition: the Lorvino is downloaded and
                // co-editing is off. When it holds, the label is Close; otherwise the label is
                // EditAnyway.
                var result = await dialogDisplayer.ShowMessageBoxAsync(i18n.LorvinoDownloadFailDialogText,
                    i18n.LorvinoDownloadFailDialogTitle)
                    .WithParent(WindowId.CreateLorvinoWindowId(args.LorvinoDescriptor.Lid))
                    .WithDefaultButton(i18n.TryAgain)
                    .WithWarningImage()
                    .WithCancelButton(args.LorvinoDescriptor.IsDownloaded && !args.LorvinoDescriptor.LorvinoState.IsCoeditEnabled
                        ? i18n.Close
                        : i18n.EditAnyway);
                // The default button, TryAgain, loops back to StartDownloadLorvino and queues a
                // fresh download.
                if (result.IsDefaultSelected)
                {
                    return EditorDisplayState.StartDownloadLorvino;
                }

                // For any other choice, the same condition as the button label decides the
                // outcome. If it holds, opening continues to the loading state; otherwise the
                // window goes to CloseLorvino.
                return args.LorvinoDescriptor.IsDownloaded && !args.LorvinoDescriptor.LorvinoState.IsCoeditEnabled
                    ? args.EditorViewModel.LorvinoLoadingDisplayState
                    : EditorDisplayState.CloseLorvino;
            }); 

            res.Add(EditorDisplayState.OldLorvinoVersionSelectedWithOfflineEditorDialog, async args =>
            {
                var selectedButton =await dialogDisplayer.ShowOldLorvinoVersionSelectedWithOfflineEditorDialogAsync(args.LorvinoDescriptor,args.EditorViewModel.Thumbnail);

                // Only a choice that displays the old version continues to loading; every other
                // result closes the window.
                return selectedButton.IsDisplayingOldLorvino ? args.EditorViewModel.LorvinoLoadingDisplayState : EditorDisplayState.CloseLorvino;
            });

            res.Add(EditorDisplayState.OldLorvinoVersionSelectedWithOnlineViewerDialog, async args =>
            {
                var selectedButton=await dialogDisplayer.ShowOldLorvinoVersionSelectedWithOnlineViewerDialogAsync(args.LorvinoDescriptor, args.EditorViewModel.Thumbnail);
                // Cancel and any unrecognised action both end in CloseLorvino.
                switch (selectedButton.SelectedAction)
                {
                    case OpenOldLorvinoAction.OpenOldLorvino :
                        return args.EditorViewModel.LorvinoLoadingDisplayState;
                    case OpenOldLorvinoAction.DownloadNewerVersion :
                        return EditorDisplayState.StartDownloadLorvino;
                    case OpenOldLorvinoAction.Cancel :
                    default:
                        return EditorDisplayState.CloseLorvino;
                }
            });
            return res;
        }

        public virtual OpenEditorViewResult OpenLorvino(OpenLorvinoArgs args)
        {
            // Returns the view manager's result unchanged. The method is virtual so tests or
            // subclasses can replace how the view is found or created.
            return this.viewManager.OpenEditorView(args);
        }

        public async Task StartOpening(OpenLorvinoArgs args)
        {
            await TransitionState(args, EditorDisplayState.CreateWindow);
        }

        /// <summary>
        /// Works on an explicitly passed table. A state absent from the table is ignored, and
        /// neither IsOnline nor the view model's state is touched.
        /// </summary>
        public virtual async Task TransitionState(Dictionary<EditorDisplayState, Func<OpenLorvinoArgs, Task<EditorDisplayState>>> transition, OpenLorvinoArgs args, EditorDisplayState stateToGo)
        {
            // If we can transition to this state
            if (transition.ContainsKey(stateToGo))
            {
                // IsOnline is refreshed just before every handler runs, so each step sees the
                // current connection status rather than the status from when opening began.
                args.IsOnline = this.connectionHealthChecker.IsOnline;

                // Execute the current state
                var nextState = await transition[stateToGo](args);
                // The handler's result is stored only after its awaited work completes, such as a
                // dialog closing or a priority sync finishing.
                this.SetEditorState(args, nextState);
            }
        }

        public virtual async Task TransitionState(OpenLorvinoArgs args, EditorDisplayState stateToGo)
        {
            // Uses the table built in the constructor.
            await TransitionState(editorStateTransitions, args, stateToGo);
        }

        protected virtual void SetEditorState(OpenLorvinoArgs args, EditorDisplayState nextState)
        {
            if (args.EditorViewModel == null)
                return;

            // DownloadProgress paired with SyncResult.Succeeded becomes the view model's
            // LorvinoLoadingDisplayState. DownloadProgress with any other SyncResult is stored
            // unchanged.
            if (nextState == EditorDisplayState.DownloadProgress && args.SyncResult == SyncResult.Succeeded)
            {
                args.EditorViewModel.EditorDisplayState = args.EditorViewModel.LorvinoLoadingDisplayState;
            }
            else
            {
                args.EditorViewModel.EditorDisplayState = nextState;
            }
        }

        protected virtual bool IsOnboardingLorvino(LorvinoDescriptor descriptor)
        {
            // Always false here, so the is_onboarding log field is added only when a subclass
            // overrides this method.
            return false;
        }
    }
}
