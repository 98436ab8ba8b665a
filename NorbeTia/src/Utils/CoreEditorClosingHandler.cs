/*
 * Adapts the base editor-closing handler to this app. Its wait time and save-needed state come
 * from the shared LorvinoDescriptor.LorvinoState, and it drives the editor by pushing JavaScript
 * calls through editorViewModel. Closing first clears the collab save flag and sends the close
 * script, then runs the base close logic.
 */
using System;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Utils;

namespace NorbeTia.Utils
{
    public class CoreEditorClosingHandler : EditorClosingHandler
    {
        public CoreEditorClosingHandler(IStructuredLogging structuredLogging, IDialogDisplayer dialogDisplayer, ISchedulerHelper schedulerHelper)
            : base(structuredLogging, dialogDisplayer, schedulerHelper)
        {
        }

        public static readonly TimeSpan TimeToWaitForCoeditSaving = TimeSpan.FromSeconds(20);
        public static readonly TimeSpan TimeToWaitForNormalSaving = TimeSpan.FromSeconds(15);

        public override TimeSpan TimeToWaitForSaving
        {
            // Coedit sessions get 20 seconds to finish saving and all others get 15.
            get { return LorvinoDescriptor.LorvinoState.IsCoeditEnabled ? TimeToWaitForCoeditSaving : TimeToWaitForNormalSaving; }
        }

        public override bool SaveNeeded => LorvinoDescriptor.LorvinoState.IsSaveNeeded || LorvinoDescriptor.LorvinoState.SaveNeededByCollabCommand;

        public virtual void TriggerEditorClose()
        {
            // After this flag is cleared, SaveNeeded reports only IsSaveNeeded, so a pending
            // collab-command save no longer counts.
            LorvinoDescriptor.LorvinoState.SaveNeededByCollabCommand = false;
            editorViewModel.OnNext(new JavascriptCall() { Code = "document['main'].closeEditor();" });
        }

        public override void CloseEditorAndCloseEditorWindow()
        {
            // The editor-side close script is sent before the base window-closing logic runs.
            TriggerEditorClose();
            base.CloseEditorAndCloseEditorWindow();
        }

        public override void TriggerEditorSave()
        {
            editorViewModel.OnNext(new JavascriptCall() { Code = "document['main'].save();" });
        }
    }
}
