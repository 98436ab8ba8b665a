/*
 * Shares the item described by a LorvinoDescriptor, either from its open editor window or from the
 * main window, and then passes the share dialog's outcome to the subclass. The base class holds
 * the logging, dialog and window-manager services. Subclasses decide whether sharing is available
 * and how a result is evaluated. The showedInEditor flag tells that evaluation where the dialog
 * appeared.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Logging;
using JalleRio.Windows.Desktop.Interfaces;

namespace JalleRio.Windows.Desktop.Base.Utils.Lorvino
{
	public abstract class LorvinoShareFunctionalityBase : ILorvinoShareFunctionality
	{
		private readonly IStructuredLogging structuredLogging;
		private readonly IDialogDisplayer dialogDisplayer;
		private readonly ILorvinoWindowManager lorvinoWindowManager;

		public LorvinoShareFunctionalityBase(IStructuredLogging structuredLogging, IDialogDisplayer dialogDisplayer, ILorvinoWindowManager lorvinoWindowManager)
		{
			this.structuredLogging = structuredLogging;
			this.dialogDisplayer = dialogDisplayer;
			this.lorvinoWindowManager = lorvinoWindowManager;
		}

		public abstract bool IsAvailable { get; }

		public abstract Task ShareLorvinoAsync(LorvinoDescriptor lorvinoDescriptor);

		public abstract void ShareLorvinoInEditor(LorvinoDescriptor lorvinoDescriptor, ShareSection initialShareSection);

		public abstract Task EvaluateShareResultAsync(LorvinoDescriptor lorvinoDescriptor, ShareDialogUserAction action, bool showedInEditor);

		public void LogSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor)
		{
			structuredLogging.LogUserClicksOnContextMenu(LorvinoFeatureName.Share, lorvinoDescriptor);
		}

		/// <summary>
		/// When the item already has a window, that window is raised first, and the dialog opens
		/// inside it only while its editor is in the preview state. If the window shows any other
		/// state, no dialog appears and no result is evaluated. With no window open, the dialog
		/// opens over the main window and the result is evaluated with showedInEditor false.
		/// </summary>
		public virtual async Task ShareLorvinoAsync(LorvinoDescriptor lorvinoDescriptor, ShareSection initialSection)
		{
			var lorvinoWindow = lorvinoWindowManager.GetLorvinoWindow(lorvinoDescriptor.Lid);

			if (lorvinoWindow != null)
			{
				lorvinoWindow.BringToFront();

				if (lorvinoWindow.EditorViewModel.EditorDisplayState == EditorDisplayState.PreviewVisible)
				{
					var shareDialogResult = await dialogDisplayer.ShowShareDialogInEditorAsync(lorvinoDescriptor, initialSection);
					await EvaluateShareResultAsync(lorvinoDescriptor, shareDialogResult.Action, true);
				}
			}
			else
			{
				var shareDialogResult = await dialogDisplayer.ShowShareDialogInMainWindowAsync(lorvinoDescriptor, initialSection);
				await EvaluateShareResultAsync(lorvinoDescriptor, shareDialogResult.Action, false);
			}
		}
	}
}
