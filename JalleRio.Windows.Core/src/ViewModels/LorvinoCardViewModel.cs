/*
 * Drives a single presentation card in a list. It wraps one LorvinoDescriptor and turns its sync
 * progress, sync events and property changes, plus connectivity, folder count, product
 * capabilities and editor-window events, into bindable properties that raise change notifications.
 * Most card flags are computed when read from a few stored fields, so each setter must notify
 * every computed property that depends on it. Subscriptions live in one master list, and those
 * tied to the current descriptor are also kept in a second list, so that swapping the descriptor
 * disposes only them. Dispose tears down every subscription, then signals and completes
 * DisposedStream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;

namespace JalleRio.Windows.Core.ViewModels
{
    /// <summary>
    /// Abstract base for cards. Derived classes supply IsOlderVersionDownloaded,
    /// IsContextMenuVisible and IsDiscoverableLabelVisible, and may override the virtual capability
    /// flags, texts and fade methods. Any override of a computed flag still relies on the
    /// notifications raised here, which name the base property, so the setters below decide when
    /// the view re-reads it.
    /// </summary>
    public abstract class LorvinoCardViewModel : ScreenBase, ILorvinoCardViewModel
    {
        /// <summary>
        /// Base step for the timings below. They multiply its milliseconds component, 300 for 0.3
        /// seconds. That gives 3000 ms for the minimum export and import times and 1800 ms for the
        /// success animation.
        /// </summary>
        public static readonly TimeSpan ProgressAnimationDuration = TimeSpan.FromSeconds(0.3);
        public static readonly TimeSpan ProgressAnimationTo100Duration = TimeSpan.FromSeconds(0.1);

        // ProgressAnimationDuration * 10 (for the sake of animation)
        public static readonly TimeSpan MinimumExportElapsedTime =
            TimeSpan.FromMilliseconds(ProgressAnimationDuration.Milliseconds * 10);

        // ProgressAnimationDuration * 10 (for the sake of animation)
        public static readonly TimeSpan MinimumImportElapsedTime =
            TimeSpan.FromMilliseconds(ProgressAnimationDuration.Milliseconds * 10);

        // ProgressAnimationDuration * 6 (for the sake of animation)
        public static readonly TimeSpan SuccessAnimationDuration =
            TimeSpan.FromMilliseconds(ProgressAnimationDuration.Milliseconds * 6);

        public static readonly TimeSpan NavigateToFileExplorerWaitTime = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Awaited by StartFadeTransitionAsync while TransitionState is FadeOut. During that time
        /// both move actions report disabled.
        /// </summary>
        public static readonly TimeSpan FadeOutAnimationDuration = TimeSpan.FromSeconds(0.3);

        /// <summary>
        /// Awaited by FinishFadeTransitionAsync while TransitionState is FadeIn, before the state
        /// returns to None.
        /// </summary>
        public static readonly TimeSpan FadeInAnimationDuration = TimeSpan.FromSeconds(0.7);

        /// <summary>
        /// Each prefix is joined to the current Title to build an automation id. For example, a
        /// card titled Q3 gets ButtonMoreOptions_Q3. Only MoreButtonId is re-notified when the
        /// title changes.
        /// </summary>
        private const string MoreButtonIdPrefix = "ButtonMoreOptions_";
        private const string PresentButtonIdPrefix = "ButtonPresent_";
        private const string EditButtonIdPrefix = "ButtonEdit_";
        private const string AddCommentButtonIdPrefix = "ButtonAddComment_";
        private const string ContextMenuDropDownButtonIdPrefix = "ContextMenuButtonDropDown_";

        // NOTE the number of the sucess animations
        private const int SuccessAnimationTypeCount = 2;

        private readonly ILorvinoThumbnailLoader lorvinoThumbnailLoader;
        private readonly IPermissionHandler permissionHandler;
        private readonly ICustomIntervalFormatter customIntervalFormatter;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly ISyncManager syncManager;
        private readonly IChildWindowStatusMonitor childWindowStatusMonitor;
        private readonly I18n i18n;
        private readonly IStructuredLogging structuredLogging;
        /// <summary>
        /// The view model registers itself with this coordinator in the constructor. Its Token also
        /// cancels the pending success-animation timer, so a logout or exit stops the timer from
        /// flipping the flag back later.
        /// </summary>
        private readonly ILocalCancellationCoordinator cancellationCoordinatorForLogoutAndExit;
        private readonly IProductCapabilities productCapabilities;

        /// <summary>
        /// Emits once and then completes when Dispose runs, so observers can end their own work
        /// tied to this card.
        /// </summary>
        private Subject<Unit> viewModelDisposedStream;
        /// <summary>
        /// Master list of every live subscription, both long-lived and descriptor-bound. Dispose
        /// disposes everything in it.
        /// </summary>
        private List<IDisposable> subscriptions;
        /// <summary>
        /// Subset of the master list that belongs to the current descriptor.
        /// DisposeOldSubscriptions uses it to remove and dispose exactly those entries when the
        /// descriptor changes.
        /// </summary>
        private List<IDisposable> descriptorSubscriptions;
        private LorvinoDescriptor lorvinoDescriptor;
        private bool isLorvinoCreationEnabled;

        private bool isRenameable;
        private bool isDeleteable;
        private bool isTitleEdit;
        private Uri lorvinoCardThumbnailUri;
        private bool isVisible;
        private bool isSelected;
        private SyncResult syncResult;
        private double progressPercentage;
        private SyncStatus syncStatus;
        private SyncAction syncAction;
        /// <summary>
        /// Starts true so the move-to-synced action is offered until something turns it off.
        /// ResetFadeTransition sets it back to true.
        /// </summary>
        private bool isMoveToSyncedEnabled = true;
        private bool isOnline;
        private bool isAnyFolderAvailable;
        private bool isPrivacyEnabled;
        private bool isMouseOver;
        private LorvinoCardActionText lorvinoCardActionText;
        private bool isFirstDownloadSucceeded;
        private bool isDisplayingSuccessAnimation;
        /// <summary>
        /// -1 means no success animation has been picked yet. Once one is shown, the value is 0 or
        /// 1.
        /// </summary>
        private int successAnimationType = -1;
        private bool isEditorOpened;
        private LorvinoCardTransitionState transitionState;
        private bool isPresentationInProgress;
        private string presenterName;
        private Uri presenterAvatarUri;
        private bool isUploadBlocked;
        private FunctionalityProgressState exportState;
        private FunctionalityProgressState importState;

        public LorvinoCardViewModel(
            LorvinoDescriptor lorvinoDescriptor,
            ILorvinoThumbnailLoader lorvinoThumbnailLoader,
            IPermissionHandler permissionHandler,
            IStructuredLogging structuredLogging,
            ICustomIntervalFormatter customIntervalFormatter,
            IConnectionHealthChecker connectionHealthChecker,
            ISyncManager syncManager,
            IChildWindowStatusMonitor childWindowStatusMonitor,
            I18n i18n,
            ILocalizationManager localizationManager,
            IFolderStore folderStore,
            ISchedulerHelper schedulerHelper,
            ILocalCancellationCoordinator cancellationCoordinatorForLogoutAndExit,
            IProductCapabilities productCapabilities)
        {
            this.lorvinoThumbnailLoader = lorvinoThumbnailLoader;
            this.permissionHandler = permissionHandler;
            this.structuredLogging = structuredLogging;
            this.customIntervalFormatter = customIntervalFormatter;
            this.connectionHealthChecker = connectionHealthChecker;
            this.syncManager = syncManager;
            this.childWindowStatusMonitor = childWindowStatusMonitor;
            this.i18n = i18n;
            this.cancellationCoordinatorForLogoutAndExit = cancellationCoordinatorForLogoutAndExit;
            this.productCapabilities = productCapabilities;

            // Rejects a null descriptor before any subscription is created. Without this check,
            // the setter call further down would dereference null while subscribing.
            if (lorvinoDescriptor == null)
            {
                throw new ArgumentException("LorvinoDescriptor is null");
            }

            // StartWith pushes the current connectivity value first, so IsOnline is correct from
            // the moment of construction instead of waiting for the next status change.
            subscriptions = new List<IDisposable>
            {
                connectionHealthChecker
                    .StatusChanged.StartWith(connectionHealthChecker.IsOnline)
                    .Subscribe(
                        isConnected =>
                        {
                            IsOnline = isConnected;
                        }),
                localizationManager.CultureChanged.NotifyPropertyChanges(this, () => Subtitle, () => SyncingFailedText),
                productCapabilities.IsUploadBlockedChanged.Subscribe(uploadBlocked => { IsUploadBlocked = uploadBlocked; }),
                productCapabilities.IsLorvinoCreationEnabledChanged.Subscribe(lorvinoCreationEnabled =>
                {
                    IsLorvinoCreationEnabled = lorvinoCreationEnabled;
                }),
                folderStore.FolderCountChanged.Select(folderCount => folderCount > 0).StartWith(folderStore.GetFolders().Any()).Subscribe(hasFolder =>
                {
                    IsAnyFolderAvailable = hasFolder;
                })
            };

            // This list must exist before LorvinoDescriptor is assigned below, because the setter
            // calls DisposeOldSubscriptions, which reads and clears it.
            descriptorSubscriptions = new List<IDisposable>();

            // Goes through the property setter. For a non-null descriptor the Equals guard cannot
            // match the still-null field, so the descriptor subscriptions, permission flags and
            // first thumbnail load all run here.
            LorvinoDescriptor = lorvinoDescriptor;

            // Editor-window subscriptions go only into the master list. They therefore survive
            // later descriptor swaps and are disposed only by Dispose.
            SubscribeToEditorStatus();

            viewModelDisposedStream = new Subject<Unit>();
            cancellationCoordinatorForLogoutAndExit.Register(this);
        }

        /// <summary>
        /// Always true for this class, unlike cards in the list that do not stand for a real
        /// presentation.
        /// </summary>
        public bool IsRealLorvinoCard => true;

        public LorvinoDescriptor LorvinoDescriptor
        {
            get
            {
                return lorvinoDescriptor;
            }
            set
            {
                // Assigning the same descriptor again does nothing, so existing subscriptions are
                // not torn down and rebuilt for no change.
                if (Equals(value, lorvinoDescriptor))
                {
                    return;
                }

                lorvinoDescriptor = value;
                // Must run after the field is set, because the new subscriptions read
                // lorvinoDescriptor. It first disposes the previous descriptor's subscriptions.
                SubscribeToLorvinoDescriptor();

                NotifyOfPropertyChange(nameof(Subtitle));
                NotifyOfPropertyChange(nameof(LastModifiedAt));
                NotifyOfPropertyChange(nameof(Title));
                NotifyOfPropertyChange(nameof(MoreButtonId));
                NotifyOfPropertyChange(nameof(IsLocal));
                NotifyOfPropertyChange(nameof(HasOidAndOnline));
                NotifyOfPropertyChange(nameof(IsMoveToSyncedVisible));
                NotifyOfPropertyChange(nameof(IsPresentable));
                NotifyOfPropertyChange(nameof(IsEditable));
                NotifyOfPropertyChange(nameof(IsJustCommentable));
                NotifyOfPropertyChange(nameof(IsShareEnabled));
                NotifyOfPropertyChange(nameof(IsPrivacyEnabled));
                NotifyOfPropertyChange(nameof(AutomationId));
                NotifyOfPropertyChange(nameof(AutomationStatus));

                // Fire-and-forget load. A null result keeps the current thumbnail, see
                // LoadLorvinoThumbnailAsync.
                LoadLorvinoThumbnailAsync().Forget();

                // Stores raw permission answers for the new descriptor. The matching properties
                // then combine them with download, editor and import state, and their setters
                // notify only when the raw answer changes.
                IsRenameable = permissionHandler.HasPermission(LorvinoFeatureName.Rename, lorvinoDescriptor);
                IsDeleteable = permissionHandler.HasPermission(LorvinoFeatureName.Delete, lorvinoDescriptor);
                IsPrivacyEnabled = permissionHandler.HasPermission(LorvinoFeatureName.Privacy, lorvinoDescriptor);
                // Starts the new descriptor from no sync status. Later sync events set the real
                // value.
                SyncStatus = SyncStatus.None;
            }
        }

        public I18nString Subtitle
        {
            get
            {
                // Built from the UTC modification time and formatted as a relative interval. It is
                // recomputed on every read, so LastModifiedAt changes and culture changes must
                // notify it.
                return
                    i18n.LorvinoCardEditedLabel(customIntervalFormatter.GetCustomTranslatedIntervalText(lorvinoDescriptor.LastModifiedAtUtc));
            }
        }

        public DateTime LastModifiedAt
        {
            get
            {
                return LorvinoDescriptor.LastModifiedAt;
            }
            // Writes through to the descriptor. The descriptor's own LastModifiedAt notification
            // also reaches this view model through the descriptor subscriptions and re-notifies
            // the same two properties.
            set
            {
                if (value.Equals(LorvinoDescriptor.LastModifiedAt))
                {
                    return;
                }

                LorvinoDescriptor.LastModifiedAt = value;
                NotifyOfPropertyChange(nameof(LastModifiedAt));
                NotifyOfPropertyChange(nameof(Subtitle));
            }
        }

        public string Title
        {
            get
            {
                return LorvinoDescriptor.Title;
            }
            set
            {
                if (value == LorvinoDescriptor.Title)
                {
                    return;
                }

                // Title feeds MoreButtonId and AutomationStatus notifications. The other button
                // ids are not re-notified here.
                LorvinoDescriptor.Title = value;
                NotifyOfPropertyChange(nameof(Title));
                NotifyOfPropertyChange(nameof(MoreButtonId));
                NotifyOfPropertyChange(nameof(AutomationStatus));
            }
        }

        public bool IsLorvinoCreationEnabled
        {
            get
            {
                return isLorvinoCreationEnabled;
            }
            set
            {
                if (isLorvinoCreationEnabled == value)
                {
                    return;
                }

                isLorvinoCreationEnabled = value;
                NotifyOfPropertyChange(nameof(IsLorvinoCreationEnabled));
                // Move-to-synced visibility depends on creation being enabled, so it must be
                // re-read whenever this flag flips.
                NotifyOfPropertyChange(() => IsMoveToSyncedVisible);
            }
        }

        public string ContextMenuDropDownButtonId => ContextMenuDropDownButtonIdPrefix + Title;

        public string MoreButtonId => MoreButtonIdPrefix + Title;

        public string PresentButtonId => PresentButtonIdPrefix + Title;

        public string EditButtonId => EditButtonIdPrefix + Title;

        public string AddCommentButtonId => AddCommentButtonIdPrefix + Title;

        /// <summary>
        /// Present counts as a menu option only while no editor window is open. Any one of the
        /// other capability flags alone is enough to show the menu.
        /// </summary>
        public bool IsAnyMoreOptionAvailable =>
            (IsPresentable && !IsEditorOpened) || IsRenameable || IsDeleteable || IsShareEnabled
            || IsMakeACopyEnabled || IsExportableToPez || IsMoveToLocalEnabled || IsPrivacyEnabled;

        public virtual bool IsPresentable
            =>
                (LorvinoDescriptor.IsCurrentlyLocal() || !IsNotDownloadedAndOffline) && ImportState.IsNone();

        public virtual bool IsRenameable
        {
            get
            {
                // Rename needs the permission plus a downloaded copy, a closed editor and no
                // import. The setter compares against the raw permission only, so state changes
                // are announced by the state setters instead.
                return isRenameable && IsDownloaded && !IsEditorOpened && ImportState.IsNone();
            }
            set
            {
                if (value.Equals(isRenameable))
                {
                    return;
                }

                isRenameable = value;
                NotifyOfPropertyChange(nameof(IsRenameable));
                NotifyOfPropertyChange(nameof(IsAnyMoreOptionAvailable));
            }
        }

        public virtual bool IsDeleteable
        {
            get
            {
                // Like rename, but an export in progress also blocks delete. The setter also
                // notifies IsMoveToLocalEnabled, because that flag reads the raw delete
                // permission.
                return isDeleteable && IsDownloaded && !IsEditorOpened && ExportState.IsNone() && ImportState.IsNone();
            }
            set
            {
                if (value.Equals(isDeleteable))
                {
                    return;
                }

                isDeleteable = value;
                NotifyOfPropertyChange(nameof(IsDeleteable));
                NotifyOfPropertyChange(nameof(IsAnyMoreOptionAvailable));
                NotifyOfPropertyChange(nameof(IsMoveToLocalEnabled));
            }
        }

        /// <summary>
        /// Export needs no export already running and a downloaded copy that is not syncing right
        /// now.
        /// </summary>
        protected bool CanExport => ExportState.IsNone() && CanCopyFiles;

        public virtual bool IsExportableToPez
            =>
                CanExport
                && permissionHandler.HasPermission(LorvinoFeatureName.PezExport, lorvinoDescriptor);

        public virtual bool IsExportableToPortable
        {
            get
            {
                // A Hidden (link-only) presentation can be exported only by a user who can edit it. Every
                // other privacy level needs just CanExport.
                return CanExport
                    && (lorvinoDescriptor.PrivacyLevel != DesktopPrivacyLevel.Hidden
                        || lorvinoDescriptor.CanEdit);
            }
        }

        /// <summary>
        /// Local items can be copied without the download checks. Other items need CanCopyFiles, so
        /// copying is blocked while syncing or before download.
        /// </summary>
        public virtual bool IsMakeACopyEnabled
            =>
            permissionHandler.HasPermission(LorvinoFeatureName.MakeACopy, lorvinoDescriptor)
            && (LorvinoDescriptor.IsCurrentlyLocal() || CanCopyFiles);

        /// <summary>
        /// Null when either the descriptor or its Oid is null, thanks to the null-conditional
        /// reads.
        /// </summary>
        public string AutomationId => LorvinoDescriptor?.Oid?.Value;

        public string AutomationStatus
        {
            get
            {
                var availabilityStatuses = new List<string>();

                if (IsDownloaded)
                {
                    availabilityStatuses.Add("Downloaded");
                }
                if (IsSyncing)
                {
                    availabilityStatuses.Add("Syncing");
                }
                if (IsSyncingFailed)
                {
                    availabilityStatuses.Add("Failed");
                }

                // Joins the flags with no separator. For example, downloaded and syncing gives
                // "DownloadedSyncing", and no flags gives an empty string. Syncing and Failed can
                // only appear with Downloaded, because both IsSyncing and IsSyncingFailed require
                // a downloaded copy.
                return string.Join(string.Empty, availabilityStatuses);
            }
        }

        private bool CanCopyFiles => !IsSyncing && IsDownloaded;

        public bool IsTitleEdit
        {
            get
            {
                return isTitleEdit;
            }
            set
            {
                if (value.Equals(isTitleEdit))
                {
                    return;
                }

                isTitleEdit = value;
                NotifyOfPropertyChange(nameof(IsTitleEdit));
            }
        }

        public Uri LorvinoCardThumbnailUri
        {
            get
            {
                return lorvinoCardThumbnailUri;
            }
            set
            {
                if (value == lorvinoCardThumbnailUri)
                {
                    return;
                }

                lorvinoCardThumbnailUri = value;
                NotifyOfPropertyChange(nameof(LorvinoCardThumbnailUri));
            }
        }

        public bool IsVisible
        {
            get
            {
                // A card is hidden while the descriptor shows the template chooser, whatever the
                // stored flag says. The descriptor subscription for IsTemplateChooserVisible
                // re-notifies this property.
                return isVisible && !lorvinoDescriptor.IsTemplateChooserVisible;
            }
            set
            {
                if (value.Equals(isVisible))
                {
                    return;
                }

                isVisible = value;
                NotifyOfPropertyChange(nameof(IsVisible));
            }
        }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (value.Equals(isSelected))
                {
                    return;
                }

                isSelected = value;
                NotifyOfPropertyChange(nameof(IsSelected));
            }
        }

        public bool? IsDownloadable
        {
            get
            {
                return lorvinoDescriptor.IsDownloadable;
            }
            // Has no equality guard, so every assignment writes to the descriptor and re-notifies.
            // Both null and false count as not downloadable in IsNotDownloadedNorInQueueAndOnline.
            set
            {
                lorvinoDescriptor.IsDownloadable = value;
                NotifyOfPropertyChange(nameof(IsDownloadable));
                NotifyOfPropertyChange(nameof(IsNotificationBarVisible));
                NotifyOfPropertyChange(nameof(IsNotDownloadedNorInQueueAndOnline));
                // An explicit false clears any sync status, so the card stops showing progress or
                // a queue state.
                if (lorvinoDescriptor.IsDownloadable == false)
                {
                    SyncStatus = SyncStatus.None;
                }
            }
        }

        public virtual SyncResult SyncResult
        {
            get
            {
                return syncResult;
            }
            set
            {
                if (value == syncResult)
                {
                    return;
                }

                // The result drives the failure, conflict and notification-bar flags, which is why
                // so many computed properties are re-announced here.
                syncResult = value;
                NotifyOfPropertyChange(nameof(SyncResult));
                NotifyOfPropertyChange(nameof(IsPresentable));
                NotifyOfPropertyChange(nameof(IsThumbnailBlurred));
                NotifyOfPropertyChange(nameof(IsFirstDownloadFailedAndOnline));
                NotifyOfPropertyChange(nameof(IsSyncingFailed));
                NotifyOfPropertyChange(nameof(IsConflicted));
                NotifyOfPropertyChange(nameof(IsConflictedAndEditorOpened));
                NotifyOfPropertyChange(nameof(IsNotificationBarVisible));
                NotifyOfPropertyChange(nameof(IsMouseOverOrContextMenuVisibleAndAnyEditorActionAvailable));
                NotifyOfPropertyChange(nameof(IsProgressVisible));
                NotifyOfPropertyChange(nameof(SyncingFailedText));
                NotifyOfPropertyChange(nameof(AutomationStatus));
            }
        }

        public double ProgressPercentage
        {
            get
            {
                return progressPercentage;
            }
            set
            {
                if (value == progressPercentage)
                {
                    return;
                }

                progressPercentage = value;
                NotifyOfPropertyChange(nameof(ProgressPercentage));
            }
        }

        public SyncStatus SyncStatus
        {
            get
            {
                return syncStatus;
            }
            set
            {
                // The guard compares the requested value before the offline rule below applies.
                // When offline, any non-None request stores None. For example, requesting Loading
                // while offline leaves the status at None.
                if (value == syncStatus)
                {
                    return;
                }

                syncStatus = connectionHealthChecker.IsOnline ? value : SyncStatus.None;
                // Runs before the notifications so the action text already matches the new status
                // when the view re-reads it.
                UpdateActionText();
                NotifyOfPropertyChange(nameof(SyncStatus));
                NotifyOfPropertyChange(nameof(SyncToolTip));
                NotifyOfPropertyChange(nameof(IsMakeACopyEnabled));
                NotifyOfPropertyChange(nameof(IsProgressVisible));
                NotifyOfPropertyChange(nameof(IsWaitingForFirstDownload));
                NotifyOfPropertyChange(nameof(IsSyncing));
                NotifyOfPropertyChange(nameof(IsThumbnailBlurred));
                NotifyOfPropertyChange(nameof(IsFirstDownloadFailedAndOnline));
                NotifyOfPropertyChange(nameof(IsConflicted));
                NotifyOfPropertyChange(nameof(IsConflictedAndEditorOpened));
                NotifyOfPropertyChange(nameof(IsNotificationBarVisible));
                NotifyOfPropertyChange(nameof(IsNotDownloadedNorInQueueAndOnline));
                NotifyOfPropertyChange(nameof(IsExportableToPez));
                NotifyOfPropertyChange(nameof(IsExportableToPortable));
                NotifyOfPropertyChange(nameof(IsAnyMoreOptionAvailable));
                NotifyOfPropertyChange(nameof(IsMoveToLocalEnabled));
                NotifyOfPropertyChange(nameof(IsMouseOverOrContextMenuVisibleAndAnyEditorActionAvailable));
                // Title and AutomationId are re-announced as well, so views bound to them refresh
                // with the status.
                NotifyOfPropertyChange(nameof(Title));
                NotifyOfPropertyChange(nameof(AutomationId));
                NotifyOfPropertyChange(nameof(AutomationStatus));
            }
        }

        public SyncAction SyncAction
        {
            get
            {
                return syncAction;
            }
            set
            {
                if (value == syncAction)
                {
                    return;
                }

                // Same offline rule as SyncStatus: while offline every action is stored as None.
                syncAction = connectionHealthChecker.IsOnline ? value : SyncAction.None;
                NotifyOfPropertyChange(nameof(SyncAction));
                NotifyOfPropertyChange(nameof(SyncToolTip));
            }
        }

        public I18nString SyncToolTip
        {
            get
            {
                // A tooltip appears only during a sync of an already downloaded copy. A first
                // download, or any status other than Loading, gives null.
                if (!IsSyncing)
                {
                    return null;
                }

                // Download uses the fixed text and Upload uses the overridable text. Any other
                // action, including None, gives null.
                switch (SyncAction)
                {
                    case SyncAction.Download:
                        return i18n.LorvinoCardSyncToolTipDownload;
                    case SyncAction.Upload:
                        return SyncTooltipUploadText;
                    default:
                        return null;
                }
            }
        }

        public I18nString SyncingFailedText
        {
            get
            {
                // Only DownloadFailed selects the download text. Every other result, including
                // None or a conflict, falls back to the upload text.
                if (syncResult == SyncResult.DownloadFailed)
                {
                    return i18n.LorvinoCardDownloadFailed;
                }
                return UploadFailedSyncingText;
            }
        }

        /// <summary>
        /// Overridable so derived cards can supply different upload wording for the tooltip and the
        /// failure text.
        /// </summary>
        protected virtual I18nString SyncTooltipUploadText => i18n.LorvinoCardSyncToolTipUpload;

        protected virtual I18nString UploadFailedSyncingText => i18n.LorvinoCardUploadFailed;

        public bool IsRenamedCloseByPressingEnter { get; set; }

        public bool IsOnline
        {
            get
            {
                return isOnline;
            }
            set
            {
                if (value == isOnline)
                {
                    return;
                }

                // Connectivity feeds most computed flags, so each one that reads IsOnline is
                // re-announced here.
                isOnline = value;
                NotifyOfPropertyChange(nameof(IsOnline));
                NotifyOfPropertyChange(nameof(IsNotDownloadedAndOffline));
                NotifyOfPropertyChange(nameof(IsFirstDownloadFailedAndOnline));
                NotifyOfPropertyChange(nameof(IsSyncingFailed));
                NotifyOfPropertyChange(nameof(IsConflictedAndEditorOpened));
                NotifyOfPropertyChange(nameof(IsConflicted));
                NotifyOfPropertyChange(nameof(IsNotificationBarVisible));
                NotifyOfPropertyChange(nameof(IsNotDownloadedNorInQueueAndOnline));
                NotifyOfPropertyChange(nameof(IsShareEnabled));
                NotifyOfPropertyChange(nameof(IsPrivacyEnabled));
                NotifyOfPropertyChange(nameof(IsAddToFolderEnabled));
                NotifyOfPropertyChange(nameof(IsAnyMoreOptionAvailable));
                NotifyOfPropertyChange(nameof(IsPresentable));
                NotifyOfPropertyChange(nameof(IsEditable));
                NotifyOfPropertyChange(nameof(IsJustCommentable));
                NotifyOfPropertyChange(nameof(IsMouseOverOrContextMenuVisibleAndAnyEditorActionAvailable));
                NotifyOfPropertyChange(nameof(IsProgressVisible));
                NotifyOfPropertyChange(nameof(HasOidAndOnline));
                NotifyOfPropertyChange(nameof(AutomationStatus));
                // Going offline also clears the sync status. The SyncStatus setter would store
                // None anyway while offline.
                if (!isOnline)
                {
                    SyncStatus = SyncStatus.None;
                }
            }
        }

        public bool IsAnyFolderAvailable
        {
            get
            {
                return isAnyFolderAvailable;
            }
            set
            {
                if (value == isAnyFolderAvailable)
                {
                    return;
                }

                isAnyFolderAvailable = value;
                NotifyOfPropertyChange(nameof(IsAddToFolderEnabled));
            }
        }

        /// <summary>
        /// Adding to a folder needs a connection, at least one folder, a non-local item and edit
        /// rights.
        /// </summary>
        public virtual bool IsAddToFolderEnabled => IsOnline && IsAnyFolderAvailable && !IsLocal && lorvinoDescriptor.CanEdit;

        public virtual bool IsMoveToLocalEnabled
            =>
            isDeleteable
            && IsDownloaded
            && !IsSyncing
            && ImportState.IsNone()
            && ExportState.IsNone()
            && TransitionState == LorvinoCardTransitionState.None;

        public virtual bool IsMoveToSyncedEnabled
        {
            get
            {
                // The stored flag is combined with no import and no fade transition, so a running
                // fade hides the action until TransitionState returns to None.
                return isMoveToSyncedEnabled && ImportState.IsNone() && TransitionState == LorvinoCardTransitionState.None;
            }
            set
            {
                if (value == isMoveToSyncedEnabled)
                {
                    return;
                }

                isMoveToSyncedEnabled = value;
                NotifyOfPropertyChange(nameof(IsMoveToSyncedEnabled));
            }
        }

        /// <summary>
        /// Needs both a valid Oid and a connection. It is re-announced on descriptor, privacy and
        /// connectivity changes.
        /// </summary>
        public bool HasOidAndOnline => LorvinoDescriptor.Oid.IsValid() && IsOnline;

        public bool IsLocal => LorvinoDescriptor.IsLocal();

        public virtual bool IsShareEnabled => IsOnline && !IsLocal;

        public virtual bool IsPrivacyEnabled
        {
            get
            {
                // Privacy changes need the permission, a connection, a closed editor and a
                // non-local item. IsPrivacyEditable exposes only the raw permission.
                return isPrivacyEnabled && IsOnline && !IsEditorOpened && !IsLocal;
            }
            set
            {
                if (value.Equals(isPrivacyEnabled))
                {
                    return;
                }

                isPrivacyEnabled = value;
                NotifyOfPropertyChange(nameof(IsPrivacyEnabled));
                NotifyOfPropertyChange(nameof(IsAnyMoreOptionAvailable));
            }
        }

        public bool IsNotDownloadedNorInQueueAndOnline
            =>
            !IsDownloaded
            && IsDownloadable != true
            && SyncStatus != SyncStatus.InLine
            && IsOnline;

        public bool IsDownloaded => LorvinoDescriptor.IsDownloaded;

        public bool IsNotDownloadedAndOffline => !IsDownloaded && !IsOnline;

        public bool IsMouseOver
        {
            get
            {
                return isMouseOver;
            }
            set
            {
                if (value == isMouseOver)
                {
                    return;
                }

                isMouseOver = value;
                NotifyOfPropertyChange(nameof(IsMouseOver));
                NotifyOfPropertyChange(nameof(IsThumbnailBlurred));
                NotifyOfPropertyChange(nameof(IsMouseOverOrContextMenuVisibleAndAnyEditorActionAvailable));
                NotifyOfPropertyChange(nameof(IsProgressVisible));
            }
        }

        /// <summary>
        /// The thumbnail is blurred before download, while any progress is shown, or while the
        /// hover overlay offers actions.
        /// </summary>
        public bool IsThumbnailBlurred
            => !IsDownloaded || IsProgressVisible || IsMouseOverOrContextMenuVisibleAndAnyEditorActionAvailable;

        /// <summary>
        /// Queued for a first download: InLine status with no local copy yet. Loading on a
        /// downloaded copy counts as IsSyncing instead.
        /// </summary>
        public bool IsWaitingForFirstDownload => !IsDownloaded && SyncStatus == SyncStatus.InLine;

        public bool IsFirstDownloading => !IsDownloaded && SyncStatus == SyncStatus.Loading;

        public bool IsProgressVisible
            =>
            (IsFirstDownloading || !ExportState.IsNone() || !ImportState.IsNone()) && !IsMouseOverOrContextMenuVisibleAndAnyEditorActionAvailable;

        public LorvinoCardActionText LorvinoCardActionText
        {
            get
            {
                return lorvinoCardActionText;
            }
            set
            {
                if (value == lorvinoCardActionText)
                {
                    return;
                }

                lorvinoCardActionText = value;
                NotifyOfPropertyChange(nameof(LorvinoCardActionText));
            }
        }

        public bool IsFirstDownloadFailedAndOnline
            =>
            !IsDownloaded
            && IsOnline
            && SyncResult == SyncResult.DownloadFailed
            && SyncStatus != SyncStatus.Loading
            && SyncStatus != SyncStatus.InLine;

        public bool IsFirstDownloadSucceeded
        {
            get
            {
                return isFirstDownloadSucceeded;
            }
            set
            {
                if (value == isFirstDownloadSucceeded)
                {
                    return;
                }

                // The action text is updated before the animation starts. Setting this to true
                // starts the success animation, and setting it to false turns the animation off at
                // once.
                isFirstDownloadSucceeded = value;
                NotifyOfPropertyChange(nameof(IsFirstDownloadSucceeded));
                UpdateActionText();
                IsDisplayingSuccessAnimation = value;
            }
        }

        public bool IsDisplayingSuccessAnimation
        {
            get
            {
                return isDisplayingSuccessAnimation;
            }
            set
            {
                // Has no equality guard, so setting true again picks a new animation type and
                // starts another timer.
                isDisplayingSuccessAnimation = value;
                NotifyOfPropertyChange(nameof(IsDisplayingSuccessAnimation));
                NotifyOfPropertyChange(nameof(IsThumbnailBlurred));
                NotifyOfPropertyChange(nameof(IsMouseOverOrContextMenuVisibleAndAnyEditorActionAvailable));

                if (value)
                {
                    // Random.Next(2) yields 0 or 1. A fresh Random is created on each call.
                    SuccessAnimationType = new Random().Next(SuccessAnimationTypeCount);
                    // After 1800 ms the flag turns itself off. The subscription is bound to the
                    // logout and exit token, so it is dropped instead of firing if that token is
                    // cancelled first.
                    Observable
                        .Timer(SuccessAnimationDuration)
                        .Subscribe(_ => IsDisplayingSuccessAnimation = false, cancellationCoordinatorForLogoutAndExit.Token);
                }
            }
        }

        public int SuccessAnimationType
        {
            get
            {
                return successAnimationType;
            }
            set
            {
                if (value == successAnimationType)
                {
                    return;
                }

                successAnimationType = value;
                NotifyOfPropertyChange(nameof(SuccessAnimationType));
            }
        }

        /// <summary>
        /// Syncing means a sync is loading for an item that already has a local copy. Loading
        /// without a copy is IsFirstDownloading.
        /// </summary>
        public bool IsSyncing => IsDownloaded && SyncStatus == SyncStatus.Loading;

        /// <summary>
        /// Failure is shown only for a downloaded item while online. A failed first download is
        /// reported by IsFirstDownloadFailedAndOnline instead.
        /// </summary>
        public bool IsSyncingFailed
            =>
            IsDownloaded
            && IsOnline
            && (SyncResult == SyncResult.DownloadFailed
            || SyncResult == SyncResult.UploadFailed);

        public bool IsEditorOpened
        {
            get
            {
                return isEditorOpened;
            }
            set
            {
                if (value == isEditorOpened)
                {
                    return;
                }

                // Opening or closing the editor changes rename, delete, privacy, move-to-local and
                // conflict text, so each of these is re-announced.
                isEditorOpened = value;
                NotifyOfPropertyChange(nameof(IsEditorOpened));
                NotifyOfPropertyChange(nameof(ConflictText));
                NotifyOfPropertyChange(nameof(IsConflictedAndEditorOpened));
                NotifyOfPropertyChange(nameof(IsAnyMoreOptionAvailable));
                NotifyOfPropertyChange(nameof(IsRenameable));
                NotifyOfPropertyChange(nameof(IsDeleteable));
                NotifyOfPropertyChange(nameof(IsMoveToLocalEnabled));
                NotifyOfPropertyChange(nameof(IsPrivacyEnabled));
            }
        }

        /// <summary>
        /// A conflict is shown only while online and not loading, so a new sync attempt hides it
        /// until a result arrives.
        /// </summary>
        public bool IsConflicted
            =>
            IsOnline
            && SyncStatus != SyncStatus.Loading
            && SyncResult == SyncResult.UploadFailedBecauseOfConflict;

        public bool IsConflictedAndEditorOpened => IsConflicted && IsEditorOpened;

        public virtual I18nString ConflictText => IsEditorOpened ? i18n.LorvinoCardConflictTextWithEditorOpened : i18n.LorvinoCardConflictText;

        /// <summary>
        /// The bar is shown when any status or failure flag applies. Each of those inputs notifies
        /// this property from its own setter.
        /// </summary>
        public bool IsNotificationBarVisible
            =>
            IsSyncing
            || IsSyncingFailed
            || IsConflicted
            || IsWaitingForFirstDownload
            || IsFirstDownloadFailedAndOnline
            || IsNotDownloadedNorInQueueAndOnline;

        public LorvinoCardTransitionState TransitionState
        {
            get
            {
                return transitionState;
            }
            set
            {
                if (value == transitionState)
                {
                    return;
                }

                // Both move actions depend on the transition state, so both are re-announced
                // whenever it changes.
                transitionState = value;
                NotifyOfPropertyChange(nameof(TransitionState));
                NotifyOfPropertyChange(nameof(IsMoveToLocalEnabled));
                NotifyOfPropertyChange(nameof(IsMoveToSyncedEnabled));
            }
        }

        public bool IsPresentationInProgress
        {
            get
            {
                return isPresentationInProgress;
            }
            set
            {
                if (value == isPresentationInProgress)
                {
                    return;
                }

                isPresentationInProgress = value;
                NotifyOfPropertyChange(nameof(IsPresentationInProgress));
            }
        }

        public string PresenterName
        {
            get
            {
                return presenterName;
            }
            set
            {
                if (value == presenterName)
                {
                    return;
                }

                presenterName = value;
                NotifyOfPropertyChange(nameof(PresenterName));
                NotifyOfPropertyChange(nameof(IsPresenterAvatarVisible));
            }
        }

        public Uri PresenterAvatarUri
        {
            get
            {
                return presenterAvatarUri;
            }
            set
            {
                if (value == presenterAvatarUri)
                {
                    return;
                }

                presenterAvatarUri = value;
                NotifyOfPropertyChange(nameof(PresenterAvatarUri));
                NotifyOfPropertyChange(nameof(IsPresenterAvatarVisible));
            }
        }

        /// <summary>
        /// The avatar area shows if either an avatar image or a non-blank presenter name is
        /// available.
        /// </summary>
        public bool IsPresenterAvatarVisible => PresenterAvatarUri != null || !string.IsNullOrWhiteSpace(PresenterName);

        public bool IsUploadBlocked
        {
            get
            {
                return isUploadBlocked;
            }
            set
            {
                if (value == isUploadBlocked)
                {
                    return;
                }

                isUploadBlocked = value;
                NotifyOfPropertyChange(nameof(IsUploadBlocked));
                NotifyOfPropertyChange(nameof(IsMoveToSyncedVisible));
            }
        }

        /// <summary>
        /// Move-to-synced is offered only for local items, when uploads are not blocked and
        /// creation is enabled.
        /// </summary>
        public bool IsMoveToSyncedVisible => !IsUploadBlocked && IsLocal && IsLorvinoCreationEnabled;

        public FunctionalityProgressState ExportState
        {
            get
            {
                return exportState;
            }
            set
            {
                if (value == exportState)
                {
                    return;
                }

                exportState = value;
                // Only the in-progress and succeeded states change the action text. Any other
                // state leaves the previous text on the card.
                if (exportState.IsInProgress())
                {
                    LorvinoCardActionText = LorvinoCardActionText.Exporting;
                }
                else if (exportState.IsSucceeded())
                {
                    LorvinoCardActionText = LorvinoCardActionText.Exported;
                }

                NotifyOfPropertyChange(nameof(ExportState));
                NotifyOfPropertyChange(nameof(IsThumbnailBlurred));
                NotifyOfPropertyChange(nameof(IsDeleteable));
                NotifyOfPropertyChange(nameof(IsMoveToLocalEnabled));
                NotifyOfPropertyChange(nameof(IsProgressVisible));
                NotifyOfPropertyChange(nameof(IsExportableToPez));
                NotifyOfPropertyChange(nameof(IsExportableToPortable));
                NotifyOfPropertyChange(nameof(IsAnyMoreOptionAvailable));
                NotifyOfPropertyChange(nameof(IsMouseOverOrContextMenuVisibleAndAnyEditorActionAvailable));
            }
        }

        public FunctionalityProgressState ImportState
        {
            get
            {
                return importState;
            }
            set
            {
                if (value == importState)
                {
                    return;
                }

                importState = value;
                // Mirrors the export handling with import texts. An import also blocks presenting,
                // editing, renaming, deleting and both move actions, as the notifications list.
                if (importState.IsInProgress())
                {
                    LorvinoCardActionText = LorvinoCardActionText.Importing;
                }
                else if (importState.IsSucceeded())
                {
                    LorvinoCardActionText = LorvinoCardActionText.Imported;
                }

                NotifyOfPropertyChange(nameof(ImportState));
                NotifyOfPropertyChange(nameof(IsThumbnailBlurred));
                NotifyOfPropertyChange(nameof(IsProgressVisible));
                NotifyOfPropertyChange(nameof(IsPresentable));
                NotifyOfPropertyChange(nameof(IsRenameable));
                NotifyOfPropertyChange(nameof(IsDeleteable));
                NotifyOfPropertyChange(nameof(IsAnyMoreOptionAvailable));
                NotifyOfPropertyChange(nameof(IsMoveToLocalEnabled));
                NotifyOfPropertyChange(nameof(IsMoveToSyncedEnabled));
                NotifyOfPropertyChange(nameof(IsEditable));
                NotifyOfPropertyChange(nameof(IsJustCommentable));
                NotifyOfPropertyChange(nameof(IsMouseOverOrContextMenuVisibleAndAnyEditorActionAvailable));
            }
        }

        /// <summary>
        /// Editing needs edit rights, either a local copy or a connection, and no import.
        /// </summary>
        public virtual bool IsEditable
            => lorvinoDescriptor.CanEdit && !IsNotDownloadedAndOffline && ImportState.IsNone();

        /// <summary>
        /// True only for users who can comment but not edit, so the card offers one action and not
        /// both.
        /// </summary>
        public virtual bool IsJustCommentable
            =>
            lorvinoDescriptor.CanComment && !lorvinoDescriptor.CanEdit && !IsNotDownloadedAndOffline && ImportState.IsNone();

        /// <summary>
        /// The overlay shows on hover or with the context menu open if any of present, edit or
        /// comment is possible. It is suppressed while the success animation plays.
        /// </summary>
        public virtual bool IsMouseOverOrContextMenuVisibleAndAnyEditorActionAvailable
            => (IsMouseOver || IsContextMenuVisible) && (IsPresentable || IsEditable || IsJustCommentable) && !IsDisplayingSuccessAnimation;

        /// <summary>
        /// Exposed as an observable only, so subscribers cannot push values into the subject.
        /// </summary>
        public IObservable<Unit> DisposedStream => viewModelDisposedStream;

        public abstract bool IsOlderVersionDownloaded { get; }

        public abstract bool IsContextMenuVisible { get; set; }

        public abstract bool IsDiscoverableLabelVisible { get; }

        /// <summary>
        /// Raw privacy permission, not gated by connectivity, editor state or locality as
        /// IsPrivacyEnabled is.
        /// </summary>
        public bool IsPrivacyEditable => isPrivacyEnabled;

        public void LogPopOverOpened(bool asContextMenu)
        {
            // The trigger records whether the preview opened from the right-click menu. Otherwise
            // it is logged with no trigger.
            structuredLogging
                .Create(
                    ActionLogFieldValues.Preview,
                    ObjectLogFieldValues.Lorvino,
                    asContextMenu ? TriggerLogFieldValues.BackgroundRightClickMenu : TriggerLogFieldValues.None)
                .WithLorvinoIds(lorvinoDescriptor)
                .WithDetailedLorvinoInfo(lorvinoDescriptor)
                .Log();
        }

        /// <summary>
        /// Sets FadeOut, which disables both move actions, and completes after 300 ms. The caller
        /// is expected to follow with FinishFadeTransitionAsync or ResetFadeTransition to get back
        /// to None.
        /// </summary>
        public virtual async Task StartFadeTransitionAsync()
        {
            TransitionState = LorvinoCardTransitionState.FadeOut;
            await Task.Delay(FadeOutAnimationDuration);
        }

        public virtual async Task FinishFadeTransitionAsync()
        {
            // FadeIn lasts 700 ms, and then the state returns to None, which re-enables the move
            // actions.
            TransitionState = LorvinoCardTransitionState.FadeIn;
            await Task.Delay(FadeInAnimationDuration);
            TransitionState = LorvinoCardTransitionState.None;
        }

        public void ResetFadeTransition()
        {
            // Returns straight to None without waiting, and restores the stored move-to-synced
            // flag to true.
            TransitionState = LorvinoCardTransitionState.None;
            IsMoveToSyncedEnabled = true;
        }

        public async Task SynchorizeLorvinoAsync()
        {
            // Shows loading at once, before the sync manager responds. When offline, the
            // SyncStatus setter stores None instead.
            SyncStatus = SyncStatus.Loading;
            IsDownloadable = true;

            await syncManager.AddPrioritySynchronizationAsync(LorvinoDescriptor);
        }

        private void SubscribeToLorvinoDescriptor()
        {
            // Must come first so the previous descriptor's streams stop updating this card before
            // the new ones attach.
            DisposeOldSubscriptions();

            // Workaround of already downloaded published Prezis get an IsDownloaded event on
            // process load. We need to skip the first value.
            var syncProgressSubscription = lorvinoDescriptor.LorvinoState.SyncProgress
                .Skip(1)
                .Subscribe(percentage =>
                {
                    ProgressPercentage = percentage;
                });
            // Each descriptor subscription goes into both lists, so Dispose reaches it through the
            // master list and a descriptor swap reaches it through the descriptor list.
            subscriptions.Add(syncProgressSubscription);
            descriptorSubscriptions.Add(syncProgressSubscription);

            var syncEventChangedSubscription = SubscribeToSyncEvents();
            subscriptions.Add(syncEventChangedSubscription);
            descriptorSubscriptions.Add(syncEventChangedSubscription);

            var syncableSubscriptions = SubscribeToLorvinoDescriptorPropertyChanges();
            subscriptions.AddRange(syncableSubscriptions);
            descriptorSubscriptions.AddRange(syncableSubscriptions);
        }

        private List<IDisposable> SubscribeToLorvinoDescriptorPropertyChanges()
        {
            // Local list that shadows the field. It is returned to the caller, who adds it to both
            // lists.
            var subscriptions = new List<IDisposable>();
            subscriptions.Add(lorvinoDescriptor.OnPropertyChanges(x => x.LastModifiedAt).NotifyPropertyChanges(
                this, () => LastModifiedAt, () => Subtitle));
            subscriptions.Add(lorvinoDescriptor.OnPropertyChanges(x => x.Title).NotifyPropertyChanges(this, () => Title));
            subscriptions.Add(lorvinoDescriptor.OnPropertyChanges(x => x.CanEdit).NotifyPropertyChanges(
                this,
                () => IsEditable,
                () => IsJustCommentable,
                () => IsMouseOverOrContextMenuVisibleAndAnyEditorActionAvailable,
                () => IsAddToFolderEnabled));
            subscriptions.Add(lorvinoDescriptor.OnPropertyChanges(x => x.CanComment).NotifyPropertyChanges(
                this,
                () => IsJustCommentable,
                () => IsMouseOverOrContextMenuVisibleAndAnyEditorActionAvailable));
            subscriptions.Add(lorvinoDescriptor.OnPropertyChanges(x => x.IsDownloaded).Subscribe(_ =>
            {
                // A copy appearing while a sync is loading marks a finished first download. This
                // starts the success animation and sets the status to Finished.
                if (IsDownloaded && SyncStatus == SyncStatus.Loading)
                {
                    IsFirstDownloadSucceeded = true;
                    SyncStatus = SyncStatus.Finished;
                }

                NotifyOfPropertyChange(nameof(IsRenameable));
                NotifyOfPropertyChange(nameof(IsDeleteable));
                NotifyOfPropertyChange(nameof(IsMoveToLocalEnabled));
                NotifyOfPropertyChange(nameof(IsExportableToPez));
                NotifyOfPropertyChange(nameof(IsExportableToPortable));
                NotifyOfPropertyChange(nameof(IsAnyMoreOptionAvailable));
                NotifyOfPropertyChange(nameof(IsDownloaded));
                NotifyOfPropertyChange(nameof(IsNotDownloadedAndOffline));
                NotifyOfPropertyChange(nameof(IsThumbnailBlurred));
                NotifyOfPropertyChange(nameof(IsWaitingForFirstDownload));
                NotifyOfPropertyChange(nameof(IsProgressVisible));
                NotifyOfPropertyChange(nameof(IsSyncing));
                NotifyOfPropertyChange(nameof(IsSyncingFailed));
                NotifyOfPropertyChange(nameof(SyncToolTip));
                NotifyOfPropertyChange(nameof(IsFirstDownloadFailedAndOnline));
                NotifyOfPropertyChange(nameof(IsNotificationBarVisible));
                NotifyOfPropertyChange(nameof(IsNotDownloadedNorInQueueAndOnline));
                NotifyOfPropertyChange(nameof(IsPresentable));
                NotifyOfPropertyChange(nameof(IsEditable));
                NotifyOfPropertyChange(nameof(IsJustCommentable));
                NotifyOfPropertyChange(nameof(IsMouseOverOrContextMenuVisibleAndAnyEditorActionAvailable));
                NotifyOfPropertyChange(nameof(IsPrivacyEnabled));
                NotifyOfPropertyChange(nameof(AutomationStatus));
            }));
            // Reloads the thumbnail when its URL changes or when a later save reaches Saved.
            // Skip(1) drops the first save state the stream emits.
            subscriptions.Add(
                ReactiveExtensions.MergeToUnitObservable(
                        lorvinoDescriptor.OnPropertyChanges(x => x.ThumbnailUrl),
                        lorvinoDescriptor.LorvinoState.SaveStateStream.Skip(1)
                            .Where(
                                saveState => saveState == LorvinoSaveState.Saved))
                    .Subscribe(_ => LoadLorvinoThumbnailAsync().Forget()));
            // Routes the descriptor value through the setter so the dependent notifications fire
            // and a false value clears the sync status.
            subscriptions.Add(lorvinoDescriptor.OnPropertyChanges(x => x.IsDownloadable).Subscribe(newIsDownloadable =>
            {
                IsDownloadable = newIsDownloadable;
            }));

            // Privacy level affects locality and the share, folder and move flags, so all of these
            // are re-announced.
            subscriptions.Add(lorvinoDescriptor.OnPropertyChanges(x => x.PrivacyLevel).NotifyPropertyChanges(
                this,
                () => HasOidAndOnline,
                () => IsLocal,
                () => IsShareEnabled,
                () => IsAddToFolderEnabled,
                () => IsMoveToLocalEnabled,
                () => IsMoveToSyncedEnabled,
                () => IsMoveToSyncedVisible,
                () => IsDiscoverableLabelVisible));

            subscriptions.Add(lorvinoDescriptor.OnPropertyChanges(x => x.IsTemplateChooserVisible).NotifyPropertyChanges(
                this,
                () => IsVisible));

            return subscriptions;
        }

        private IDisposable SubscribeToSyncEvents()
        {
            return lorvinoDescriptor.LorvinoState.SyncEventChanged.Subscribe(syncEvent =>
            {
                // Action is set before status. Both setters store None while offline.
                SyncAction = syncEvent.Action;
                SyncStatus = syncEvent.Status;

                // A new load clears the old result so failure and conflict flags disappear during
                // the attempt. On Finished, the action is cleared, the event's result is taken and
                // the thumbnail is reloaded.
                if (SyncStatus == SyncStatus.Loading)
                {
                    SyncResult = SyncResult.None;
                }
                else if (SyncStatus == SyncStatus.Finished)
                {
                    SyncAction = SyncAction.None;
                    SyncResult = syncEvent.Result;
                    LoadLorvinoThumbnailAsync().Forget();
                }
            });
        }

        private void DisposeOldSubscriptions()
        {
            // Removes the old descriptor entries from the master list before disposing them, so
            // Dispose will not see them again.
            subscriptions.RemoveAll(t => descriptorSubscriptions.Contains(t));
            descriptorSubscriptions.DisposeAll();
            descriptorSubscriptions.Clear();
        }

        private void SubscribeToEditorStatus()
        {
            subscriptions.Add(
                childWindowStatusMonitor.ChildWindowOpened.Subscribe(
                    windowId =>
                    {
                        // The window id is built from the descriptor's Lid when the event arrives,
                        // so the check follows a swapped descriptor. The null-conditional read
                        // covers a missing descriptor.
                        if (windowId == WindowId.CreateLorvinoWindowId(lorvinoDescriptor?.Lid))
                        {
                            IsEditorOpened = true;
                        }
                    }));

            subscriptions.Add(
                childWindowStatusMonitor.ChildWindowClosed.Subscribe(
                    windowId =>
                    {
                        if (windowId == WindowId.CreateLorvinoWindowId(lorvinoDescriptor?.Lid))
                        {
                            IsEditorOpened = false;
                        }
                    }));
        }

        public virtual void Dispose()
        {
            // Disposes every subscription, including the current descriptor's, and then clears the
            // list.
            subscriptions.DisposeAll();
            subscriptions.Clear();
            // Observers are told after the subscriptions are gone, and then the stream completes.
            viewModelDisposedStream.OnNext(Unit.Default);
            viewModelDisposedStream.OnCompleted();
        }

        private async Task LoadLorvinoThumbnailAsync()
        {
            var thumbnailUri = await lorvinoThumbnailLoader.LoadLorvinoThumbnailAsync(LorvinoDescriptor);
            // A null result keeps whatever thumbnail was shown before.
            if (thumbnailUri != null)
            {
                LorvinoCardThumbnailUri = thumbnailUri;
            }
        }

        public virtual void UpdateLocalizedTexts()
        {
            // Forces the view to re-read the texts that are built from localized strings.
            NotifyOfPropertyChange(nameof(Subtitle));
            NotifyOfPropertyChange(nameof(ConflictText));
        }

        private void UpdateActionText()
        {
            // Loading shows downloading. Finished, or a first download that succeeded, shows
            // downloaded. Any other status leaves the text unchanged.
            if (SyncStatus == SyncStatus.Loading)
            {
                LorvinoCardActionText = LorvinoCardActionText.Downloading;
            }
            else if (SyncStatus == SyncStatus.Finished || IsFirstDownloadSucceeded)
            {
                LorvinoCardActionText = LorvinoCardActionText.Downloaded;
            }
        }

        public void SetContextMenuVisible(bool visible)
        {
            // Goes through the abstract property, so the derived card decides how the flag is
            // stored and notified.
            IsContextMenuVisible = visible;
        }
    }
}
