using System;
using System.Reactive.Linq;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// The closing handler of the browser-hosted editor: it waits up to TimeToWaitForSaving for the
    /// save that closing started, then closes the editor and its window, or shows the failure state.
    /// </summary>
    public abstract class EditorClosingHandler : EditorClosingHandler<IEditorViewModel>
    {
        private readonly ISchedulerHelper schedulerHelper;
        private IDisposable saveStateSubscription;

        protected EditorClosingHandler(IStructuredLogging structuredLogging, IDialogDisplayer dialogDisplayer, ISchedulerHelper schedulerHelper)
            : base(structuredLogging, dialogDisplayer, schedulerHelper)
        {
            this.schedulerHelper = schedulerHelper;
        }

        public abstract TimeSpan TimeToWaitForSaving { get; }

        /// <summary>
        /// The editor view model as the receiver of the JavaScript calls sent to the editor.
        /// </summary>
        protected IObserver<JavascriptCall> editorViewModel => (IObserver<JavascriptCall>) EditorViewModel;

        public override void SubscribeToEditorSaveStates()
        {
            saveStateSubscription?.Dispose();
            // The stream replays the current state first; only the states after the save was
            // triggered count, and no answer within TimeToWaitForSaving counts as a failed save.
            saveStateSubscription = LorvinoDescriptor.LorvinoState.SaveStateStream
                .Skip(1)
                .Where(state => state != LorvinoSaveState.Dirty)
                .Take(1)
                .Timeout(TimeToWaitForSaving, Observable.Return(LorvinoSaveState.SaveFailed), schedulerHelper.TimerScheduler)
                .ObserveOn(schedulerHelper.UIScheduler)
                .Subscribe(state =>
                {
                    if (state == LorvinoSaveState.Saved || state == LorvinoSaveState.None)
                        HandleChangesHaveBeenSaved();
                    else
                        HandleSaveFailed();
                });
        }

        public virtual void CloseEditorAndCloseEditorWindow()
        {
            CloseEditorWindow();
        }

        public override void HandleEditorClosing()
        {
            saveStateSubscription?.Dispose();
            saveStateSubscription = null;
            CloseSaveNotificationDialog();
        }
    }
}
