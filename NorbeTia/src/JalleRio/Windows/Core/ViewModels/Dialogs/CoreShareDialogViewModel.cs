using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.Share;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reactive.Linq;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Models.Platform;
using System.Reactive.Subjects;
using System.Reactive;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using NorbeTia.ViewModels.Interfaces;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
	public class CoreShareDialogViewModel :
		DialogViewModelBase<ShareDialogResult, ShareDialogUserAction>,
		ICoreShareDialogViewModel
	{
		private readonly IShareService shareService;
		private readonly IClipboard clipboard;
		private readonly IConnectionHealthChecker connectionHealthChecker;
		private readonly IEditorStatusMonitor editorStatusMonitor;
		private readonly IShareLoggingHelper shareLoggingHelper;
		private readonly IUriNavigator uriNavigator;

		/// <summary>
		/// These are the observers registered through Subscribe; each command passed to
		/// ExecuteEditorJavascriptCommand is pushed to all of them.
		/// </summary>
		private readonly List<IObserver<JavascriptCall>> jsCallObservers;
		/// <summary>
		/// The subscriptions are kept so Dispose can release every event handler attached in the
		/// constructor.
		/// </summary>
		private readonly List<IDisposable> subscriptions;
		/// <summary>
		/// This stream emits at the start of each apply attempt and is given to the collaborator
		/// list's message helper as the user-input signal for the failure message.
		/// </summary>
		private readonly Subject<Unit> applyNewPrivacyAndCopyrightStream;

		/// <summary>
		/// The current user id is read once from preferences at construction.
		/// </summary>
		private readonly int currentUserId;
		private bool showInEditorWindow;
		private bool selectedCopyright;
		private bool isEditorReloading;
		private bool isPrivacyDownloaded;
		private bool privacyAndCopyrightChangeFailedErrorMessageVisible;
		private bool initializingSharingDialog;
		private Uri copyLink;
		private OnlinePrivacyLevels selectedOnlinePrivacy;
		private ShareSection selectedAccordionItem;


		public CoreShareDialogViewModel(
			IShareService shareService,
			IPreferencesDataStorage preferencesDataStorage,
			IClipboard clipboard,
			ILocalizableViewModelHelper localizableViewModelHelper,
			IConnectionHealthChecker connectionHealthChecker,
			IEditorStatusMonitor editorStatusMonitor,
			IShareLoggingHelper shareLoggingHelper,
			IUriNavigator uriNavigator,
			ICoreCollaboratorListViewModel collaboratorListViewModel)
			: base(localizableViewModelHelper)
		{
			this.clipboard = clipboard;
			this.connectionHealthChecker = connectionHealthChecker;
			this.editorStatusMonitor = editorStatusMonitor;
			this.shareLoggingHelper = shareLoggingHelper;
			this.uriNavigator = uriNavigator;
			this.shareService = shareService;
			this.shareLoggingHelper = shareLoggingHelper;
			CollaboratorListViewModel = collaboratorListViewModel;
			applyNewPrivacyAndCopyrightStream = new Subject<Unit>();
			// Several handlers below read LorvinoDescriptor, which is only set by
			// InitializeShareDialog.
			subscriptions = new List<IDisposable>
			{
				CollaboratorListViewModel.FirstCoeditCollaboratorInvited.Subscribe(_ => EnableEditorForCollaborationIfOpened()),
				CollaboratorListViewModel.SharingInformationAcquired.Subscribe(this.HandleSharingInformationAcquired),
				CollaboratorListViewModel.CurrentUserRemovedFromLorvino.Subscribe(_ => HandleCurrentUserRemovedFromLorvino()),
				CollaboratorListViewModel.OnPropertyChanges(x => x.IsNetworkErrorVisible).Subscribe(_ => NotifyOfPropertyChange(() => IsNetworkErrorVisible)),
				connectionHealthChecker.StatusChanged.Subscribe(_ => NotifyOfPropertyChange(() => IsOffline)),
				editorStatusMonitor.EditorOpened.Subscribe(lidValue => HandleEditorOpenStateChange(Lid.Create(lidValue))),
				editorStatusMonitor.EditorClosed.Subscribe(args => HandleEditorOpenStateChange(args.LorvinoDescriptor?.Lid))
			};
			jsCallObservers = new List<IObserver<JavascriptCall>>();

			this.currentUserId = preferencesDataStorage.UserAccount.UserId.IntegerValue;
		}

		// ReSharper disable once MemberCanBeProtected.Global - needed by Default interface for InitializeShareDialog
		// ReSharper disable once MemberCanBePrivate.Global
		public ICoreCollaboratorListViewModel CollaboratorListViewModel { get; }

		public OnlinePrivacyLevels AppliedOnlinePrivacyLevel { get; set; }
		public bool AppliedCopyright { get; set; }
		public LorvinoDescriptor LorvinoDescriptor { get; set; }
		public string Title => LorvinoDescriptor.Title;

		public virtual bool CanPresent => LorvinoDescriptor.CanEdit;
		public int CurrentUserId => currentUserId;

		public string CopyUrl { get; set; }

		public bool SelectedCopyright
		{
			get { return selectedCopyright; }
			set
			{
				if (value == selectedCopyright) return;
				selectedCopyright = value;
				NotifyOfPropertyChange(() => SelectedCopyright);
			}
		}

		public ShareSection SelectedAccordionItem
		{
			get { return selectedAccordionItem; }
			set
			{
				if (value == selectedAccordionItem) return;
				selectedAccordionItem = value;
				NotifyOfPropertyChange(() => SelectedAccordionItem);
			}
		}

		public OnlinePrivacyLevels SelectedOnlinePrivacy
		{
			get { return selectedOnlinePrivacy; }
			set
			{
				if (value == selectedOnlinePrivacy) return;
				selectedOnlinePrivacy = value;
				NotifyOfPropertyChange(() => SelectedOnlinePrivacy);
			}
		}

		// ReSharper disable once MemberCanBePrivate.Global
		public bool IsNetworkErrorVisible => CollaboratorListViewModel.IsNetworkErrorVisible || PrivacyAndCopyrightChangeFailedErrorMessageVisible;

		public bool IsEditorReloading
		{
			get { return isEditorReloading; }
			set
			{
				if (value == isEditorReloading) return;
				isEditorReloading = value;
				NotifyOfPropertyChange(() => IsEditorReloading);
			}
		}

		public bool IsOffline => !connectionHealthChecker.IsOnline;

		public bool IsPrivacyDownloaded
		{
			get { return isPrivacyDownloaded; }
			set
			{
				if (value == isPrivacyDownloaded) return;
				isPrivacyDownloaded = value;
				NotifyOfPropertyChange(() => IsPrivacyDownloaded);
			}
		}

		public virtual bool InitializingSharingDialog
		{
			get { return this.initializingSharingDialog; }
			set
			{
				if (value == this.initializingSharingDialog) return;
				this.initializingSharingDialog = value;
				NotifyOfPropertyChange(() => this.InitializingSharingDialog);
			}
		}

		public Uri CopyLink
		{
			get { return copyLink; }
			set
			{
				if (Equals(value, copyLink)) return;
				copyLink = value;
				NotifyOfPropertyChange(() => CopyLink);
			}
		}

		/// <summary>
		/// The value is queried live from the editor monitor; HandleEditorOpenStateChange raises
		/// its change notification.
		/// </summary>
		public bool IsEditorOpen {
			get { return editorStatusMonitor.IsEditorOpened(LorvinoDescriptor.Lid); }
		}

		public override WindowId ParentWindowId
		{
			// The dialog is owned by the item's editor window only when InitializeShareDialog was
			// asked to show it there.
			get { return showInEditorWindow ? WindowId.CreateLorvinoWindowId(LorvinoDescriptor.Lid) : null; }
		}

		public bool PrivacyAndCopyrightChangeFailedErrorMessageVisible
		{
			get { return privacyAndCopyrightChangeFailedErrorMessageVisible; }
			set
			{
				if (value == privacyAndCopyrightChangeFailedErrorMessageVisible) return;
				privacyAndCopyrightChangeFailedErrorMessageVisible = value;
				NotifyOfPropertyChange(() => PrivacyAndCopyrightChangeFailedErrorMessageVisible);
			}
		}

		public virtual async Task<bool> InitializeShareDialog(
			LorvinoDescriptor lorvinoDescriptor,
			bool showInEditorWindow,
			ShareSection section = ShareSection.Share)
		{
			LorvinoDescriptor = lorvinoDescriptor;
			this.showInEditorWindow = showInEditorWindow;
			// The flag is true only while the collaborator list loads, which is the only time
			// HandleSharingInformationAcquired accepts data.
			InitializingSharingDialog = true;

			var succeeded = await CollaboratorListViewModel.InitializeCollaboratorList(lorvinoDescriptor, showInEditorWindow);

			InitializingSharingDialog = false;

			LogCoreShareDialogLoad(succeeded, SelectedOnlinePrivacy, SelectedCopyright);

			// On failure the requested section is replaced by Collab. For example, asking for
			// Share when loading fails opens Collab.
			SelectedAccordionItem = succeeded ? section : ShareSection.Collab;

			return succeeded;
		}

		private void HandleSharingInformationAcquired(SharingInformation sharingInfo)
		{
			// Sharing info that arrives outside initialization is ignored, so it cannot overwrite
			// the user's later selections.
			if (!InitializingSharingDialog) return;

			SelectedOnlinePrivacy = sharingInfo.Privacy.ToOnlinePrivacyLevel();
			SelectedCopyright = sharingInfo.Copyright;
			UpdateLorvinoDescriptorPrivacyAndCopyright(SelectedOnlinePrivacy, SelectedCopyright);

			AppliedOnlinePrivacyLevel = SelectedOnlinePrivacy;
			AppliedCopyright = SelectedCopyright;
			// CopyLink is set only here, so CopyLorvinoLink needs sharing info to have arrived
			// first.
			CopyLink = InitializeCopyLink(sharingInfo);

			IsPrivacyDownloaded = true;
		}

		public virtual async Task ApplyNewPrivacyAndCopyright(OnlinePrivacyLevels newPrivacy, bool newCopyright)
		{
			// The stream is signalled before anything else, so a failure message still showing
			// from an earlier attempt counts as answered. The selected values are then set ahead
			// of the server call so the view reflects the choice right away.
			applyNewPrivacyAndCopyrightStream.OnNext(Unit.Default);
			SelectedOnlinePrivacy = newPrivacy;
			SelectedCopyright = newCopyright;

			var isSucceeded = await shareService.SetPrivacyAsync(LorvinoDescriptor.Oid, newPrivacy, newCopyright);

			// The applied values passed here are still the ones from before this change, so
			// logging can tell which setting changed.
			LogNewPrivacyAndCopyright(newPrivacy, newCopyright, AppliedOnlinePrivacyLevel, AppliedCopyright, isSucceeded);

			if (isSucceeded)
			{
				UpdateLorvinoDescriptorPrivacyAndCopyright(newPrivacy, newCopyright);
				AppliedOnlinePrivacyLevel = newPrivacy;
				AppliedCopyright = newCopyright;
			}
			else
			{
				// The selection reverts to the last values the server accepted, and the failure
				// message is shown through the collaborator list's helper with the stream from
				// this class as its dismiss signal.
				SelectedOnlinePrivacy = AppliedOnlinePrivacyLevel;
				SelectedCopyright = AppliedCopyright;
				CollaboratorListViewModel.ShowMessageUntilUserInputOrTimeSpan(applyNewPrivacyAndCopyrightStream, () => PrivacyAndCopyrightChangeFailedErrorMessageVisible, 5);
			}
		}

		public override ShareDialogResult CreateNewResult(ShareDialogUserAction userAction)
		{
			// The result carries the current DialogResult, which Present or
			// HandleCurrentUserRemovedFromLorvino set.
			return new ShareDialogResult { Action = DialogResult };
		}

		public override void Dispose()
		{
			base.Dispose();
			// The list is cleared after disposal, so a second Dispose finds nothing left to
			// dispose.
			subscriptions.DisposeAll();
			subscriptions.Clear();
		}

		/// <summary>
		/// The trigger only selects which log event is written; the text copied is the same either
		/// way.
		/// </summary>
		public void CopyLorvinoLink(bool isTriggeredByClickingButton)
		{
			if (isTriggeredByClickingButton)
			{
				shareLoggingHelper.LogCopyLorvinoLinkButtonClicked(LorvinoDescriptor);
			}
			else
			{
				shareLoggingHelper.LogLorvinoLinkCopied(LorvinoDescriptor);
			}

			clipboard.SetText(CopyLink.ToString());
		}

		public void Present()
		{
			DialogResult = ShareDialogUserAction.ShowRemotePresent;
		}

		public async Task ToggleCopyright()
		{
			await ApplyNewPrivacyAndCopyright(SelectedOnlinePrivacy, !SelectedCopyright);
		}

		public void OpenHelp()
		{
			// Help is opened only when online; offline the call does nothing.
			if (connectionHealthChecker.IsOnline)
			{
				uriNavigator.TryNavigateToRemotePresentHelpArticle();
			}
		}

		public IDisposable Subscribe(IObserver<JavascriptCall> observer)
		{
			return jsCallObservers.SubscribeObserver(observer);
		}

		public void ExecuteEditorJavascriptCommand(JavascriptCall javascriptCall)
		{
			jsCallObservers.CallOnNexts(javascriptCall);
		}

		protected void InitializeUI()
		{
		}

		private void LogCoreShareDialogLoad(bool isSucceeded, OnlinePrivacyLevels privacy, bool copyright)
		{
			shareLoggingHelper.LogShareDialogLoad(
				LorvinoDescriptor,
				isSucceeded ? privacy : (OnlinePrivacyLevels?)null,
				isSucceeded ? copyright : (bool?)null,
				isSucceeded);
		}

		private void EnableEditorForCollaborationIfOpened()
		{
			// A reload happens only when this item's editor is open and coediting is not yet
			// enabled for it.
			if (IsEditorOpen && !LorvinoDescriptor.LorvinoState.IsCoeditEnabled)
			{
				IsEditorReloading = true;
				// The reloading flag clears after a fixed 4 seconds, independent of when the
				// reload actually finishes.
				Observable.Timer(TimeSpan.FromSeconds(4))
					.Subscribe(_ => IsEditorReloading = false);
				
				// DoNotNotifyOnlineBrowsersAtNextUpload flag has to be set for the desktop client to avoid creating
				// a new browser which wouldn't be part of the coedit session.
				LorvinoDescriptor.LorvinoState.DoNotNotifyOnlineBrowsersAtNextUpload = true;
				
				// The command goes to every registered JavaScript observer through the same path
				// as ExecuteEditorJavascriptCommand.
				ExecuteEditorJavascriptCommand(new JavascriptCall { Code = "document['main'].saveAndReload();" });
			}
		}

		private void LogNewPrivacyAndCopyright(OnlinePrivacyLevels newPrivacy, bool newCopyright,
			OnlinePrivacyLevels previousPrivacy, bool previousCopyright, bool isSucceeded)
		{
			if (newPrivacy != previousPrivacy)
			{
				shareLoggingHelper.LogChangePrivacyLevel(LorvinoDescriptor, newPrivacy, isSucceeded);
			}
			if (newCopyright != previousCopyright)
			{
				shareLoggingHelper.LogChangeCopyright(LorvinoDescriptor, newCopyright, isSucceeded);
			}
		}

		private void UpdateLorvinoDescriptorPrivacyAndCopyright(OnlinePrivacyLevels newPrivacy, bool newCopyright)
		{
			LorvinoDescriptor.Copyright = newCopyright;
			LorvinoDescriptor.PrivacyLevel = newPrivacy.ToDesktopPrivacyLevel(newCopyright);
		}

		private Uri InitializeCopyLink(SharingInformation sharingInfo)
		{
			// The null-conditional read lets a missing sharingInfo fall through to the fallback
			// URL built from the item's Oid.
			var canonicalLandingUrlShort = sharingInfo?.CanonicalLandingUrlShort;

			if (string.IsNullOrEmpty(canonicalLandingUrlShort))
			{
				canonicalLandingUrlShort = $"https://lorvino.com/{LorvinoDescriptor.Oid}/";
			}

			// Tracking query parameters are appended to the link, and the scheme is forced to
			// https whichever URL was chosen.
			return new Uri(canonicalLandingUrlShort)
				.AppendQuery(new Dictionary<string, string>
				{
					{"utm_campaign", "share"},
					{"utm_medium", "copy"},
					{"rc", "ex0share"}
				})
				.WithHttpsScheme();
		}

		private void HandleEditorOpenStateChange(Lid lid)
		{
			// Only valid lids that match this dialog's item cause a notification; events for other
			// items are ignored.
			if (lid.IsValid() && LorvinoDescriptor.Lid == lid)
			{
				NotifyOfPropertyChange(() => IsEditorOpen);
			}
		}

		private void HandleCurrentUserRemovedFromLorvino()
		{
			// Removal closes the dialog with a Close result and is recorded as not closed using
			// the keyboard.
			IsDialogClosedUsingTheKeyboard = false;
			DialogResult = ShareDialogUserAction.Close;
		}
	}
}
