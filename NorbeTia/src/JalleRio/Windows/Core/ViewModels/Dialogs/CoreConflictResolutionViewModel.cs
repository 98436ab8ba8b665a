/*
 * View model for a dialog that asks the user to choose between the local and the online copy of an
 * item that has changed in both places. The constructor fills every displayed string once from the
 * injected descriptor, using translated labels and formatted modification times. The user's choice
 * is returned as a result that wraps the chosen strategy.
 */
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Common.Models;
using NorbeTia.Models.Dialog;
using NorbeTia.Models;
using System.Linq.Expressions;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
	public class CoreConflictResolutionViewModel : DialogViewModelBase<CoreConflictResolutionResult, CoreConflictResolutionStrategy>
	{
		private readonly ITranslationManager translationManager;
		private readonly ICustomIntervalFormatter customIntervalFormatter;
		private readonly bool showInLorvinoDialog;

		public CoreConflictResolutionViewModel(
			ITranslationManager translationManager,
			ILocalizableViewModelHelper localizableViewModelHelper,
			ICustomIntervalFormatter customIntervalFormatter,
			LorvinoDescriptor lorvinoDescriptor, bool showInLorvinoDialog)
			: base(localizableViewModelHelper)
		{
			this.translationManager = translationManager;
			this.customIntervalFormatter = customIntervalFormatter;
			this.showInLorvinoDialog = showInLorvinoDialog;
			LorvinoDescriptor = lorvinoDescriptor;

			// Text is computed only here, so later changes to the descriptor do not update what
			// the dialog shows.
			InitializeUI();
		}

		public LorvinoDescriptor LorvinoDescriptor { get; }

		public override WindowId ParentWindowId
		{
			// The dialog is tied to the item's own window only when the caller asked for that;
			// otherwise no parent id is given.
			get { return showInLorvinoDialog ? WindowId.CreateLorvinoWindowId(LorvinoDescriptor.Lid) : null; }
		}

		private string title;
		public string Title
		{
			get { return title; }
			set
			{
				if (value == title) return;
				title = value;
				NotifyOfPropertyChange(() => Title);
			}
		}

		private bool isLocalSelected;
		public bool IsLocalSelected
		{
			get { return isLocalSelected; }
			set
			{
				if (value == isLocalSelected) return;
				isLocalSelected = value;
				NotifyOfPropertyChange(() => IsLocalSelected);
			}
		}

		private bool isOnlineSelected;
		public bool IsOnlineSelected
		{
			get { return isOnlineSelected; }
			set
			{
				if (value == isOnlineSelected) return;
				isOnlineSelected = value;
				NotifyOfPropertyChange(() => IsOnlineSelected);
			}
		}

		private string question;
		public string Question
		{
			get { return question; }
			set
			{
				if (value == question) return;
				question = value;
				NotifyOfPropertyChange(() => Question);
			}
		}

		private string localModifiedAt;
		public string LocalModifiedAt
		{
			get { return localModifiedAt; }
			set
			{
				if (value == localModifiedAt) return;
				localModifiedAt = value;
				NotifyOfPropertyChange(() => LocalModifiedAt);
			}
		}

		private string onlineModifiedAt;
		public string OnlineModifiedAt
		{
			get { return onlineModifiedAt; }
			set
			{
				if (value == onlineModifiedAt) return;
				onlineModifiedAt = value;
				NotifyOfPropertyChange(() => OnlineModifiedAt);
			}
		}

		private bool? isLocalNewer;
		public bool? IsLocalNewer
		{
			get { return isLocalNewer; }
			set
			{
				if (value == isLocalNewer) return;
				isLocalNewer = value;
				NotifyOfPropertyChange(() => IsLocalNewer);
			}
		}

		protected void InitializeUI()
		{
			Title = translationManager.GetTranslation("ConflictResolutionDialogTitle");
			// The translated question is a format string whose first placeholder receives the
			// item's title.
			Question = string.Format(translationManager.GetTranslation("ConflictResolutionDialogQuestion"), LorvinoDescriptor.Title);

			var conflictModifiedLabel = translationManager.GetTranslation("ConflictModifiedLabel") + ": ";
			LocalModifiedAt = conflictModifiedLabel +
				customIntervalFormatter.GetCustomTranslatedIntervalText(LorvinoDescriptor.LastModifiedAtUtc);

			// With no online modification time, OnlineModifiedAt and IsLocalNewer stay null, so
			// IsLocalNewer is three-state: unknown, local newer, or not newer.
			if (LorvinoDescriptor.LastModifiedAtOnlineUtc != null) {
				OnlineModifiedAt = conflictModifiedLabel +
					customIntervalFormatter.GetCustomTranslatedIntervalText(LorvinoDescriptor.LastModifiedAtOnlineUtc.Value);
				// The comparison is strict, so equal times give false. For example, a local time
				// of 10:05 and an online time of 10:00 give true, and two 10:00 times give false.
				IsLocalNewer = LorvinoDescriptor.LastModifiedAtUtc > LorvinoDescriptor.LastModifiedAtOnlineUtc.Value;
			}
		}

		/// <summary>
		/// The chosen strategy is copied straight into the result and nothing else is recorded.
		/// </summary>
		public override CoreConflictResolutionResult CreateNewResult(CoreConflictResolutionStrategy userAction)
		{
			return new CoreConflictResolutionResult { SelectedStrategy = userAction };
		}
	}
}
