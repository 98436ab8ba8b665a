/*
 * Runs a save-before-close flow for an editor screen. A close attempt with unsaved changes is
 * refused, a save dialog is shown and a save is triggered. Subclasses report the outcome through
 * HandleChangesHaveBeenSaved or HandleSaveFailed. Two flags track the flow: closeEditorStarted
 * marks a save in progress and keeps refusing further close attempts, and forceClose lets the
 * handler's own close go through. SetEditorViewModel must be called before any other member,
 * because the handler reads the editor and the screen it stores.
 */
using Caliburn.Micro;
using System;
using System.Reactive.Linq;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using System.Reactive;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.Utils
{
    public abstract class EditorClosingHandler<T> : IEditorClosingHandler<T> where T : IEditorViewModel
    {
        private readonly IStructuredLogging structuredLogging;
        private readonly IDialogDisplayer dialogDisplayer;
        private readonly ISchedulerHelper schedulerHelper;

        private bool closeEditorStarted;
        private bool forceClose;

        private IDialogViewModelBase saveNotificationDialog;
        private IClose screenToClose;

        public T EditorViewModel { get; private set; }

        public LorvinoDescriptor LorvinoDescriptor => EditorViewModel.LorvinoDescriptor;

        public EditorClosingHandler(IStructuredLogging structuredLogging, 
            IDialogDisplayer dialogDisplayer, ISchedulerHelper schedulerHelper)
        {
            this.structuredLogging = structuredLogging;
            this.dialogDisplayer = dialogDisplayer;
            this.schedulerHelper = schedulerHelper;
            closeEditorStarted = false;
            forceClose = false;
        }

        public void SetEditorViewModel(T editorViewModel)
        {
            EditorViewModel = editorViewModel;
            // The cast throws InvalidCastException if the view model does not implement IClose.
            SetScreenToClose((IClose) editorViewModel);
        }

        /// <summary>
        /// Example: with SaveNeeded true the first call starts the save and returns false, and
        /// later calls return false until the flag is cleared. With SaveNeeded false the call
        /// returns true.
        /// </summary>
        public virtual bool CanClose()
        {
            if (forceClose || LorvinoDescriptor.IsTemplateChooserVisible)
            {
                return true;
            }

            if (!closeEditorStarted && SaveNeeded)
            {
                StartEditorClosing();
                return false;
            }

            if (closeEditorStarted)
            {
                return false;
            }

            return true;
        }

        public void CloseAnyway()
        {
            CloseEditorWindow(); 
        }

        public virtual void GoBackToEditor()
        {
            closeEditorStarted = false;
            EditorViewModel.EditorDisplayState = EditorDisplayState.Lorvino;
        }

        /// <summary>
        /// Clearing the flag first lets the next CanClose evaluation start a fresh save if
        /// SaveNeeded still holds.
        /// </summary>
        public virtual void RetrySave()
        {
            closeEditorStarted = false;
            screenToClose.TryClose();
        }

        /// <summary>
        /// forceClose is true only for the length of the TryClose call, so any CanClose evaluation
        /// inside that call returns true.
        /// </summary>
        public virtual void CloseEditorWindow()
        {
            forceClose = true;
            screenToClose.TryClose();
            forceClose = false;
            closeEditorStarted = false;
        }

        public virtual void StartEditorClosing()
        {
            EditorViewModel.EditorDisplayState = EditorDisplayState.SaveLorvinoBeforeClosing;

            // The check reuses an open dialog, for example after RetrySave, instead of stacking a
            // second one.
            if (saveNotificationDialog == null)
            {
                saveNotificationDialog =
                    dialogDisplayer.ShowSaveLorvinoDialogWithoutWaitingForResult(EditorViewModel);
                // Take(1) clears the reference on the first close only, so the next
                // StartEditorClosing creates a new dialog.
                saveNotificationDialog.DialogClosed.Take(1).Subscribe(_ => saveNotificationDialog = null);
            }

            // The flag is set before the save is triggered, so a save that reports back at once
            // sees the close as already started.
            closeEditorStarted = true;
            SubscribeToEditorSaveStates();
            TriggerEditorSave();
            LogSaveBeforeClosingEditor(StatusLogFieldValues.Call);
        }

        public virtual void CloseSaveNotificationDialog()
        {
            saveNotificationDialog?.Close();
        }

        public abstract void SubscribeToEditorSaveStates();

        public abstract bool SaveNeeded { get; }

        public abstract void TriggerEditorSave();

        public abstract void HandleEditorClosing();

        protected bool HasUnsavedChanges => LorvinoDescriptor.LorvinoState.IsSaveNeeded;

        protected virtual void HandleChangesHaveBeenSaved()
        {
            CloseSaveNotificationDialog();
            EditorViewModel.EditorDisplayState = EditorDisplayState.Lorvino;
            CloseEditorWindow();
            LogSaveBeforeClosingEditor(StatusLogFieldValues.Y);
        }

        /// <summary>
        /// closeEditorStarted stays true here, so CanClose keeps refusing until GoBackToEditor,
        /// RetrySave or CloseAnyway is called.
        /// </summary>
        protected void HandleSaveFailed()
        {
            EditorViewModel.EditorDisplayState = EditorDisplayState.SaveLorvinoBeforeClosingFailed;
            LogSaveBeforeClosingEditor(StatusLogFieldValues.N);
        }

        /// <summary>
        /// All three outcomes share one entry shape: Call when the save starts, Y when it succeeds,
        /// N when it fails.
        /// </summary>
        private void LogSaveBeforeClosingEditor(StatusLogFieldValues status)
        {
            structuredLogging
                .CreateLogEntry(ActionLogFieldValues.Call, ObjectLogFieldValues.Lorvino,
                    TriggerLogFieldValues.Internal)
                .WithLorvinoIds(LorvinoDescriptor)
                .LogWithStatus(status);
        }

        protected void SetScreenToClose(IClose screen)
        {
            screenToClose = screen;
        }
    }
}
