/*
 * Declares one member per text entry the application can request, each returning an I18nString:
 * entries with fixed wording are read-only properties, and entries that embed runtime values are
 * methods that take those values as object arguments. The InheritedExport attribute lets a MEF
 * container find any implementing class and supply it wherever this contract is imported, so
 * consumers never construct an implementation themselves. Besides the named entries,
 * GetTranslation reaches an entry by string key with a variable argument list,
 * GetTranslatedShortcut renders a WPF key and modifier combination, and the
 * GetTranslatedFileExtensionFilter overloads return plain strings. The contract holds no state and
 * needs no call order.
 */
using JalleRio.Windows.Common.Interfaces;
using System.ComponentModel.Composition;
using System.Windows.Input;
 
namespace JalleRio.Windows.Core.Interfaces.Localization
{
    /// <summary>
    /// Because InheritedExport sits on the interface, MEF exports every class that implements I18n,
    /// directly or through a base class, under the I18n contract, without that class carrying its
    /// own Export attribute. A single-valued Import of I18n therefore needs exactly one such class
    /// in the catalog. With none, or with two, composition fails with a cardinality mismatch,
    /// whereas an ImportMany would collect every one of them.
    /// </summary>
    [InheritedExport]
    public interface I18n
    {
        /// <summary>
        /// Property entries expose only a getter, so callers can read but never assign them. The
        /// contract does not say whether repeated reads return the same I18nString instance or
        /// build a new one each time, so nothing here supports comparing the results by reference.
        /// </summary>
        I18nString AllPrezisFilter { get; }
        I18nString CancelButton { get; }
        I18nString CheckForUpdates { get; }
        I18nString DeleteLorvinoButton { get; }
        /// <summary>
        /// DeleteLorvinoOnlineSecondLine is fixed, so of this split online-delete text only the
        /// first line takes a value.
        /// </summary>
        I18nString DeleteLorvinoOnlineSecondLine { get; }
        /// <summary>
        /// Method entries take their inserted values as object, so any value fits: a value type
        /// such as an int is boxed at the call, and null is accepted by the signature, which leaves
        /// what a null produces to the implementation. Because the parameter is untyped, the
        /// compiler cannot flag a value of the wrong kind passed here or to any other method entry.
        /// </summary>
        I18nString DeleteLorvinoTitle(object arg0);
        I18nString DeleteLorvinoMenuItem { get; }
        /// <summary>
        /// DeleteLorvinoOnline further down takes the same single argument as this first line, so
        /// an implementation has to answer both the split form and the single-entry form, and a
        /// caller passes its value to whichever of the two it uses.
        /// </summary>
        I18nString DeleteLorvinoOnlineFirstLine(object arg0);
        I18nString GreetingText(object arg0);
        I18nString Login { get; }
        I18nString LoginFailedMessage { get; }
        I18nString Logout { get; }
        I18nString OwnedByMePrezisFilter { get; }
        I18nString Password { get; }
        I18nString RenameLorvino { get; }
        I18nString SearchMenu { get; }
        I18nString SearchLorvino { get; }
        /// <summary>
        /// SearchResult here and SearchResults further down are separate fixed entries that differ
        /// by one letter, so a call names exactly one of them and editing one leaves the other as
        /// it was.
        /// </summary>
        I18nString SearchResult { get; }
        I18nString SharedPrezisFilter { get; }
        I18nString SyncedPrezisView { get; }
        /// <summary>
        /// NotSyncingStatusText is fixed, while NotSyncingStatusTextWithTime further down takes one
        /// argument; they are independent members, not overloads, so an implementation has to
        /// provide both.
        /// </summary>
        I18nString NotSyncingStatusText { get; }
        I18nString SyncingStatusText { get; }
        I18nString UpdateAvailable { get; }
        /// <summary>
        /// UpdaterDialogTitle takes one argument, whereas DialogTitle further down is a fixed
        /// property; the two are unrelated members.
        /// </summary>
        I18nString UpdaterDialogTitle(object arg0);
        I18nString Username { get; }
        /// <summary>
        /// HourAgoSingular and HoursAgoPlural both take one argument and the interface holds no
        /// rule that picks between them, so any count-based choice is made at the call site. Even
        /// the singular form receives the value, so a caller passes it in either case.
        /// </summary>
        I18nString HourAgoSingular(object arg0);
        I18nString HoursAgoPlural(object arg0);
        /// <summary>
        /// JustNow and Yesterday take no argument, while MinutesAgo between them takes one, so this
        /// relative-time block mixes fixed and parameterized forms and a caller must know which
        /// kind it needs before calling.
        /// </summary>
        I18nString JustNow { get; }
        I18nString MinutesAgo(object arg0);
        I18nString Yesterday { get; }
        I18nString Close { get; }
        I18nString LorvinoDownloadFailDialogTextLine1 { get; }
        I18nString LorvinoDownloadFailDialogTextLine2 { get; }
        I18nString LorvinoDownloadFailDialogTitle { get; }
        I18nString Retry { get; }
        I18nString Offline { get; }
        /// <summary>
        /// As with the hour pair, MultipleUnsyncedLorvinoText and SingleUnsyncedLorvinoText each
        /// take one argument and nothing in the contract selects between them.
        /// </summary>
        I18nString MultipleUnsyncedLorvinoText(object arg0);
        I18nString SingleUnsyncedLorvinoText(object arg0);
        I18nString LorvinoCardNotDownloadedYetOfflineText { get; }
        I18nString LorvinoCardNotDownloadedText { get; }
        I18nString Open { get; }
        /// <summary>
        /// Only the first line of this dialog text takes an argument; its second line and its title
        /// are fixed properties, so a caller assembling all three passes the value once, to this
        /// member.
        /// </summary>
        I18nString ShowDownloadFailedOlderVersionAvailableDialogFirstLine(object arg0);
        I18nString ShowDownloadFailedOlderVersionAvailableDialogSecondLine { get; }
        I18nString ShowDownloadFailedOlderVersionAvailableDialogTitle { get; }
        I18nString TryAgain { get; }
        I18nString EditAnyway { get; }
        I18nString DownloadNewVersion { get; }
        I18nString PresentDownloadedVersion { get; }
        I18nString ViewerLorvinoHasNewVersionFirstLine { get; }
        I18nString ViewerLorvinoHasNewVersionTitle { get; }
        I18nString ViewerLorvinoHasNewVersionSecondLine { get; }
        I18nString OfflineLoginFailedMessage { get; }
        I18nString DeleteLorvinoOfflineFirstLine { get; }
        I18nString DeleteLorvinoOfflineSecondLine { get; }
        /// <summary>
        /// The FilterString entries return I18nString, whereas the GetTranslatedFileExtensionFilter
        /// methods at the end return string, so code written against one kind of filter text cannot
        /// take the other without handling that difference in return type.
        /// </summary>
        I18nString FilterStringAllSupportedMediaFiles { get; }
        I18nString AllowButton { get; }
        I18nString AllowInsertMediaWithConversionTextLine1 { get; }
        I18nString AllowInsertMediaWithConversionTitle { get; }
        I18nString MediaWithConversionInsertOfflineMessage { get; }
        I18nString MediaWithConversionInsertOfflineTitle { get; }
        I18nString FilterStringAllSupportedAudioFiles { get; }
        I18nString FilterStringPowerpointFiles { get; }
        /// <summary>
        /// OK here and OkButton further down are distinct members, as are Close and CloseButton,
        /// and Retry, RetryButton and TryAgain; renaming or removing one leaves the others
        /// untouched, and each needs its own implementation.
        /// </summary>
        I18nString OK { get; }
        I18nString AllowInsertMediaWithConversionTextLine2 { get; }
        I18nString SearchForText { get; }
        I18nString SearchNoResult { get; }
        I18nString SearchTryAgain { get; }
        I18nString Viewer { get; }
        I18nString Email { get; }
        I18nString Signup { get; }
        I18nString Or { get; }
        I18nString PresentLorvinoMenuItem { get; }
        /// <summary>
        /// NumberOfPrezisMore and NumberOfPrezisOne follow the same pattern as the hour pair: both
        /// take the value, and which one is called is decided outside this contract.
        /// </summary>
        I18nString NumberOfPrezisMore(object arg0);
        I18nString NumberOfPrezisOne(object arg0);
        I18nString OfflineSyncToolTip { get; }
        I18nString FilterStringAllSupportedImages { get; }
        /// <summary>
        /// CopyOf takes one object argument; as with every method entry, the signature places no
        /// restriction on that value, so a call passing null compiles.
        /// </summary>
        I18nString CopyOf(object arg0);
        I18nString MakeACopyMenuItem { get; }
        I18nString DeleteLorvinoLocalFirstLine { get; }
        I18nString DeleteLorvinoLocalSecondLine { get; }
        I18nString ConflictDialogTextFirstLine { get; }
        /// <summary>
        /// Here the argument sits on the second line rather than the first, the reverse of
        /// DeleteLorvinoOnlineFirstLine; callers have to pass the value to
        /// ConflictDialogTextSecondLine, since ConflictDialogTextFirstLine accepts none.
        /// </summary>
        I18nString ConflictDialogTextSecondLine(object arg0);
        I18nString ConflictResolutionKeepBothOption { get; }
        I18nString ConflictResolutionKeepOfflineVersion { get; }
        I18nString ConflictResolutionKeepOnlineVersion { get; }
        I18nString ForgotYourPassword { get; }
        I18nString Download { get; }
        I18nString Downloading { get; }
        I18nString LorvinoCardDownloadFailed { get; }
        I18nString LorvinoCardNewVersionAvailable { get; }
        I18nString LorvinoCardConflictText { get; }
        I18nString LorvinoCardResolveConflict { get; }
        I18nString LorvinoCardConflictTextWithEditorOpened { get; }
        I18nString DownloadingLorvinoContent { get; }
        /// <summary>
        /// This pair is not symmetric: SyncStatusMoreRemaining takes an argument but
        /// SyncStatusOneRemaining is a fixed property, unlike the NumberOfPrezis and unsynced
        /// pairs, where the one-form also takes a value. A caller moving between the two sync forms
        /// therefore changes both the member and the argument list.
        /// </summary>
        I18nString SyncStatusMoreRemaining(object arg0);
        I18nString SyncStatusOneRemaining { get; }
        I18nString LorvinoCardSyncToolTipDownload { get; }
        I18nString LorvinoCardSyncToolTipUpload { get; }
        I18nString Warning { get; }
        I18nString LorvinoCardUploadFailed { get; }
        I18nString LorvinoCardDownloadSucceeded { get; }
        I18nString LorvinoCardWaitingForFirstDownload { get; }
        I18nString OfflineStatusText { get; }
        I18nString NewLorvino { get; }
        I18nString SaveFailed { get; }
        I18nString SavingLorvinoBeforeClosingTitle { get; }
        I18nString RetrySave { get; }
        I18nString BackToEdit { get; }
        I18nString CloseAnyway { get; }
        I18nString LicenseExpirationFirstLine { get; }
        I18nString LicenseExpirationRetryLogin { get; }
        I18nString LicenseExpirationSecondLine { get; }
        /// <summary>
        /// With two object parameters, nothing stops a caller from swapping the values:
        /// LicenseExpirationTitle(b, a) compiles exactly as LicenseExpirationTitle(a, b) does, so
        /// argument order has to be checked by hand at each call site of this and every other
        /// multi-argument entry.
        /// </summary>
        I18nString LicenseExpirationTitle(object arg0, object arg1);
        I18nString LicenseExpirationUpgrade { get; }
        I18nString NotSyncingStatusTextWithTime(object arg0);
        I18nString LoginWithFacebook { get; }
        I18nString Languages { get; }
        I18nString RequestRestartForLanguageChange { get; }
        I18nString RequestRestartForLanguageChangeTitle { get; }
        I18nString SystemDefault { get; }
        I18nString ExportToPez { get; }
        I18nString ImportToPez { get; }
        /// <summary>
        /// PezFileFilter is a parameterized I18nString entry, while PbizFileFilter further down is
        /// a fixed property and the GetTranslatedFileExtensionFilter methods return string, giving
        /// three differently shaped sources of filter text.
        /// </summary>
        I18nString PezFileFilter(object arg0);
        I18nString ExportingInProgress { get; }
        I18nString ExportingSucceeded { get; }
        I18nString ExportingLorvinoFailedDialogDefaultButton { get; }
        I18nString PezExportAssetNotFoundInRepoErrorMessage { get; }
        I18nString PezExportAssetNotFoundInRepoErrorTitle { get; }
        I18nString PezExportChooseAnotherErrorTitle { get; }
        I18nString PezExportNoPermissionToWriteFileErrorMessage { get; }
        I18nString PezExportNotEnoughDiskSpaceErrorMessage { get; }
        I18nString PezExportNotEnoughDiskSpaceErrorTitle { get; }
        I18nString PezExportUnknownErrorTitle { get; }
        I18nString PezExportUnkownErrorMessage { get; }
        I18nString FacebookUserAssociationErrorErrorMessage { get; }
        I18nString ExportingLorvinoFailedDialogEditButton { get; }
        I18nString ExportingLorvinoFailedDialogExportAnywayButton { get; }
        I18nString ImportConflictDialogImportButton { get; }
        I18nString ImportConflictDialogOpenButton { get; }
        I18nString ImportConflictDialogTextFirstLine { get; }
        I18nString ImportConflictDialogTextSecondLine { get; }
        I18nString ImportConflictDialogTitle { get; }
        I18nString SettingsButtonText { get; }
        I18nString ImportFailureDescriptionLine1 { get; }
        I18nString ImportFailureDescriptionLine2 { get; }
        I18nString ImportFailureTitle { get; }
        I18nString ImportingInProgress { get; }
        I18nString ImportingSucceeded { get; }
        /// <summary>
        /// ConflictResolutionDialogQuestion and ConflictModifiedLabel each take one argument, while
        /// the rest of this conflict block is fixed.
        /// </summary>
        I18nString ConflictResolutionDialogQuestion(object arg0);
        I18nString ConflictResolutionDialogTitle { get; }
        I18nString ConflictDesktopVersion { get; }
        I18nString ConflictModifiedLabel(object arg0);
        I18nString ConflictNewerLabel { get; }
        I18nString ConflictOnlineVersion { get; }
        I18nString ConflictResolutionKeepSelected { get; }
        I18nString ConflictResolutionKeepDesktopVersion { get; }
        I18nString PrivacyAndShare { get; }
        I18nString Editor { get; }
        I18nString Owner { get; }
        I18nString ShareDialogAdd { get; }
        I18nString ShareDialogAddCollaboratorsToShare { get; }
        I18nString ShareDialogAllowDuplication { get; }
        I18nString ShareDialogAnyone { get; }
        I18nString ShareDialogAnyoneDescription { get; }
        I18nString ShareDialogCollaborators { get; }
        I18nString CopyLink { get; }
        I18nString ShareDialogMyCollaborators { get; }
        I18nString ShareDialogMyCollaboratorsDescription { get; }
        I18nString ShareDialogPrivacyAndShare { get; }
        I18nString ShareDialogRemoveFromLorvino { get; }
        I18nString ShareDialogReusable { get; }
        I18nString ShareDialogShareOrRemote { get; }
        I18nString ShareDialogViewOnly { get; }
        I18nString ShareDialogWhoCanSee { get; }
        I18nString ShareDialogWithTheLink { get; }
        I18nString ShareDialogWithTheLinkDescription { get; }
        I18nString ShareDialogTypeName { get; }
        I18nString ShareDialogAnyoneHeader { get; }
        I18nString ShareDialogMyCollaboratorsHeader { get; }
        I18nString ShareDialogWithTheLinkHeader { get; }
        I18nString Share { get; }
        I18nString Help { get; }
        I18nString ShareDialogNetworkError { get; }
        I18nString ShareDialogMailSent { get; }
        I18nString CoeditCheckForOnlineChanges { get; }
        I18nString CoeditConflictDiscardLocalChanges { get; }
        I18nString CoeditConflictDownloadAndOpenOnlineVersion { get; }
        I18nString CoeditConflictNotification { get; }
        I18nString CoeditConflictOpenDesktopVersion { get; }
        I18nString CoeditConflictSaveLocalChanges { get; }
        I18nString CoeditLocalChangesDiscardedNotification { get; }
        I18nString CoeditLocalChangesSavedNotification { get; }
        I18nString CoeditOfflineNotification { get; }
        I18nString CoeditOpenLorvinoWithoutCollaboration { get; }
        I18nString CoeditUploadFailed { get; }
        I18nString CoeditUploadInProgress { get; }
        I18nString ShareDialogWaitForEnablingCoedit { get; }
        I18nString TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModelTitle { get; }
        I18nString TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModelDescriptionLine1 { get; }
        I18nString ExportToPortable { get; }
        I18nString SyncedPrezis { get; }
        I18nString LocalPrezis { get; }
        I18nString AddFolder { get; }
        I18nString NewFolderName { get; }
        I18nString DeleteFolder { get; }
        I18nString DeleteFolderDeleteButton { get; }
        I18nString DeleteFolderTextLine1 { get; }
        /// <summary>
        /// In this folder-delete block only DeleteFolderTextLine2 and DeleteFolderTitle take an
        /// argument; DeleteFolderTextLine1 is fixed, and DeleteFolderText further down takes one
        /// argument as a separate entry.
        /// </summary>
        I18nString DeleteFolderTextLine2(object arg0);
        I18nString DeleteFolderTitle(object arg0);
        I18nString RenameFolder { get; }
        I18nString AddLorvinoToFolderTitle { get; }
        I18nString AddToFolderAddButton { get; }
        I18nString AddLorvinoToFolder { get; }
        I18nString FeedbackEnd { get; }
        I18nString FeedbackOfflineDescription { get; }
        I18nString FeedbackOfflineTitle { get; }
        I18nString FeedbackOnlineTitle { get; }
        I18nString Send { get; }
        I18nString ExportPresentationDescription { get; }
        I18nString ExportPresentationMac { get; }
        /// <summary>
        /// ExportPresentationTitle takes one argument; every other ExportPresentation entry is a
        /// fixed property.
        /// </summary>
        I18nString ExportPresentationTitle(object arg0);
        I18nString ExportPresentationWindows { get; }
        I18nString ExportPresentationSaveButton { get; }
        I18nString ExportPresentationFolderSelectionDescription { get; }
        I18nString NewLocalLorvino { get; }
        I18nString NewLorvinoInFolderPostfix { get; }
        I18nString NewLorvinoInFolder { get; }
        I18nString MoveToLocal { get; }
        I18nString MoveToSynced { get; }
        I18nString FilterStringPdfFiles { get; }
        I18nString ShareDialogPresentToRemoteAudience { get; }
        I18nString ShareDialogStartNow { get; }
        I18nString PresentDialogDescription { get; }
        I18nString PresentDialogStartRemotePresentation { get; }
        I18nString PresentDialogLorvinoLinkError { get; }
        I18nString JoinPresentationButton { get; }
        I18nString PresentationInProgress(object arg0);
        I18nString PresentationInProgressAnonymous { get; }
        I18nString SubscriptionAndAccountTitle { get; }
        I18nString AboutTitle { get; }
        I18nString HelpAndSupportTitle { get; }
        I18nString LanguagesTitle { get; }
        I18nString AccountEmail { get; }
        I18nString LicenseType { get; }
        I18nString ValidUntil { get; }
        I18nString ViewAccountAndEmailSettings { get; }
        /// <summary>
        /// LicenseTypeFormat and ValidUntilFormat take one argument each and sit beside the fixed
        /// LicenseType and ValidUntil entries; each pair is two unrelated members, so changing one
        /// does not alter the other.
        /// </summary>
        I18nString LicenseTypeFormat(object arg0);
        I18nString ValidUntilFormat(object arg0);
        /// <summary>
        /// LorvinoAppNameWithVersionFormat takes two object arguments whose order is set only by
        /// the declaration; both are object, so the compiler does not check it.
        /// </summary>
        I18nString LorvinoAppNameWithVersionFormat(object arg0, object arg1);
        I18nString KnowledgeBaseForLorvinoForWindows(object arg0);
        I18nString LearnCenterForLorvino(object arg0);
        I18nString ContactSupport { get; }
        I18nString CopyrightNotice(object arg0);
        I18nString UpdateAvailableText { get; }
        I18nString ShowJoinRemotePresentation { get; }
        I18nString ShowLogin { get; }
        I18nString JoinRemotePresentationDescription { get; }
        I18nString CannotConnectErrorMessage { get; }
        I18nString RemotePresentationLinkSeemsToBeInvalid { get; }
        I18nString SidebarJoinPresentation { get; }
        I18nString SettingsUploadBlockedWarning { get; }
        I18nString ViewSyncedPrezis { get; }
        I18nString CheckingForUpdateUpdateProcessState { get; }
        I18nString CloseButton { get; }
        /// <summary>
        /// Description takes three object arguments, the most any fixed-arity entry declares,
        /// matched only by PitchUpdaterShowReleaseNotesDescription and MoreCollaboratosTooltip;
        /// GetTranslation alone accepts an open-ended count.
        /// </summary>
        I18nString Description(object arg0, object arg1, object arg2);
        I18nString DialogTitle { get; }
        I18nString DownloadingUpdateUpdateProcessState { get; }
        I18nString FailedUpdateProcessState { get; }
        I18nString MainText(object arg0);
        I18nString NoUpdateFoundUpdateProcessState { get; }
        I18nString OkButton { get; }
        I18nString RemindMeLater { get; }
        I18nString UpdateAndInstall { get; }
        I18nString SilentUpdateSettingsText { get; }
        I18nString UpdatingApp { get; }
        I18nString ApplyingReleasesFailed { get; }
        I18nString CheckingForUpdateFailed { get; }
        I18nString DownloadingUpdatesFailed { get; }
        I18nString Loading { get; }
        I18nString LicenseExpirationFirstLineMigrationNeeded { get; }
        I18nString LicenseExpirationSecondLineMigrationNeeded { get; }
        /// <summary>
        /// LicenseExpirationTitleMigrationNeeded declares the same two parameters as
        /// LicenseExpirationTitle, and PitchLicenseExpirationTitle below does too, so a caller
        /// switching among these three passes the same number of arguments.
        /// </summary>
        I18nString LicenseExpirationTitleMigrationNeeded(object arg0, object arg1);
        I18nString ControlKeyText { get; }
        I18nString CoeditEditorSidebarOfflineTitle { get; }
        I18nString CoeditEditorSidebarOfflineSubtitle { get; }
        I18nString CoeditEditorSidebarOfflineMessage1 { get; }
        I18nString CoeditEditorSidebarOfflineMessage2 { get; }
        I18nString CoeditEditorSidebarOfflineSaveACopyButtonTitle { get; }
        I18nString CoeditEditorSidebarOfflineSaveACopyButtonSubtitle { get; }
        I18nString CoeditEditorSidebarOfflineContinueButtonTitle { get; }
        I18nString CoeditEditorSidebarConflictTitle { get; }
        I18nString CoeditEditorSidebarConflictMessage1 { get; }
        I18nString CoeditEditorSidebarConflictKeepMyVersionButtonTitle { get; }
        I18nString CoeditEditorSidebarConflictKeepMyVersionButtonSubtitle { get; }
        I18nString CoeditEditorSidebarConflictMessage2 { get; }
        I18nString CoeditEditorSidebarConflictDiscardButtonTitle { get; }
        I18nString CoeditEditorSidebarConflictDiscardButtonSubtitle { get; }
        I18nString CoeditEditorSidebarConflictMessage3 { get; }
        I18nString SidebarFeedback { get; }
        I18nString MigrationDiskFullDescription { get; }
        I18nString MigrationDiskFullTitle { get; }
        /// <summary>
        /// MigrationInProgress takes two arguments, while the disk-full entries beside it are
        /// fixed.
        /// </summary>
        I18nString MigrationInProgress(object arg0, object arg1);
        I18nString ShareInvitedUserIsNotLorvinoUserError { get; }
        I18nString UploadingLorvinoContent { get; }
        I18nString ImportLorvinoFailedDialogImportAnywayButton { get; }
        I18nString PezImportAssetNotFoundInRepoErrorMessage { get; }
        I18nString PezImportAssetNotFoundInRepoErrorTitle { get; }
        I18nString PitchKnowledgeBaseFor { get; }
        I18nString PitchLearnCenterForLorvino { get; }
        I18nString PitchLicenseExpirationTitle(object arg0, object arg1);
        I18nString LorvinoUploadFailDialogTextLine1 { get; }
        I18nString LorvinoUploadFailDialogTextLine2 { get; }
        I18nString LorvinoUploadFailDialogTitle { get; }
        /// <summary>
        /// BusinessLicenseRequired takes one argument, whereas CoreLicenseRequired is fixed; the
        /// two are not overloads of one entry.
        /// </summary>
        I18nString BusinessLicenseRequired(object arg0);
        I18nString CoreLicenseRequired { get; }
        I18nString EditLorvinoButton { get; }
        I18nString PresentLorvinoButton { get; }
        I18nString No { get; }
        I18nString TemplateDialogDescriptionOnNewTemplatesAvailable { get; }
        I18nString TemplateDialogDescriptionOnError { get; }
        I18nString TemplateDialogDescriptionOnProgress { get; }
        I18nString TemplateDialogTitleOnNewTemplatesAvailable { get; }
        I18nString TemplateDialogTitleOnError { get; }
        I18nString TemplateDialogTitleOnProgress { get; }
        I18nString Yes { get; }
        I18nString AboutMenuItem { get; }
        I18nString CheckForUpdatesMenuItem { get; }
        I18nString WorkShopAndTrainingMenuItem { get; }
        I18nString EditMenu { get; }
        I18nString ExitMenuItem { get; }
        I18nString FileMenu { get; }
        I18nString HelpMenu { get; }
        I18nString KnowledgeBaseMenuItem { get; }
        I18nString SupportMenuItem { get; }
        I18nString NewLorvinoMenuItem { get; }
        I18nString SearchMenuItem { get; }
        I18nString SettingsMenuItem { get; }
        I18nString SignOutMenuItem { get; }
        I18nString SyncPrezisMenuItem { get; }
        I18nString ToolsMenu { get; }
        I18nString ViewAnalyticsMenuItem { get; }
        I18nString WindowMenu { get; }
        I18nString YourAccountMenuItem { get; }
        I18nString CheckForTemplateUpdates { get; }
        I18nString UpdateTemplatesNow { get; }
        I18nString PitchSettingsTemplatesTitle { get; }
        I18nString NoNewTemplatesAreAvailable { get; }
        I18nString WindowMenuPlaceHolder { get; }
        I18nString CreateAnalytics { get; }
        I18nString FailedToAddCollaborator(object arg0);
        I18nString FiltersHeader { get; }
        I18nString FoldersHeader { get; }
        I18nString PitchNewLorvinoMenuItem { get; }
        I18nString PitchExportDialogDescription { get; }
        I18nString PitchExportDialogTitle { get; }
        I18nString AddCollaboratorTitle { get; }
        I18nString UntitledLorvinoText { get; }
        I18nString CollaboratorsTitle { get; }
        I18nString LorvinoDashboardMenuText { get; }
        I18nString AddCollaboratorsMenuItem { get; }
        I18nString ShareViaLinkMenuItem { get; }
        I18nString DoneButtonText { get; }
        I18nString OnlyYouHaveAccess { get; }
        I18nString CreateALinkToShareLorvino { get; }
        I18nString CreateLinkButtonText { get; }
        I18nString LinkSetupTitle { get; }
        I18nString LinksTitle { get; }
        I18nString LorvinoNotSharedViaLink { get; }
        I18nString RevokeLinkButtonText { get; }
        I18nString ShareViaLinkTitle { get; }
        I18nString NewLink { get; }
        /// <summary>
        /// These time-of-day entries differ in arity: AtSpecificDate takes two arguments, and
        /// TodayAt and YesterdayAt take one each, so a caller cannot swap one for another without
        /// changing the argument list.
        /// </summary>
        I18nString AtSpecificDate(object arg0, object arg1);
        I18nString Copy { get; }
        I18nString GeneratedAt(object arg0);
        I18nString GenerateLink { get; }
        I18nString GeneratingLink { get; }
        I18nString TodayAt(object arg0);
        I18nString TrackThisLink { get; }
        I18nString YesterdayAt(object arg0);
        I18nString NameYourLink { get; }
        I18nString ViewOnLorvinoAnalytics { get; }
        I18nString FailedToDownloadLinks { get; }
        I18nString FailedToRevokeLink { get; }
        I18nString FailedToSaveLinks { get; }
        I18nString FailedToGenerateLink { get; }
        I18nString PitchLorvinoCardSyncToolTipUpload { get; }
        I18nString PitchLorvinoCardUploadFailed { get; }
        I18nString ConfirmRevokeLink { get; }
        I18nString ConfirmRevokeLinkWithAnalytics { get; }
        I18nString DeleteBothButtonText { get; }
        I18nString DeleteLinkAndKeepDataButtonText { get; }
        I18nString DeleteLinkButtonText { get; }
        I18nString PitchConflictDialogDescription { get; }
        I18nString PitchConflictDialogDiscardChanges { get; }
        I18nString PitchConflictDialogMakeACopy { get; }
        I18nString PitchConflictDialogTitle { get; }
        I18nString PitchConflictDialogMakeACopyFailure { get; }
        I18nString PitchEditorSessionReloadFailedDescription { get; }
        I18nString PitchEditorSessionReloadFailedTitle { get; }
        I18nString PitchSaveFailedBeforeReloadDescription { get; }
        I18nString SaveFailedTitle { get; }
        I18nString Syncing { get; }
        I18nString DeleteLinkDialogTitle { get; }
        I18nString GroupAdminContact { get; }
        I18nString UserContact { get; }
        /// <summary>
        /// ActivateButtonText takes one argument while ActivateTeamButtonText is fixed; likewise
        /// GetNowButtonTextForTrialSUL takes one and GetNowButtonTextForTrialMUL takes none.
        /// </summary>
        I18nString ActivateButtonText(object arg0);
        I18nString ActivateTeamButtonText { get; }
        I18nString GetNowButtonTextForTrialSUL(object arg0);
        I18nString GetNowButtonTextForTrialMUL { get; }
        I18nString TrialExpiredTitle { get; }
        I18nString TrialExpiredTitleMUL { get; }
        /// <summary>
        /// In both the plain and MUL trial texts, the FewDays form takes one argument, while the
        /// OneDay and LessThanOneDay forms are fixed.
        /// </summary>
        I18nString TrialExpireSoonFewDays(object arg0);
        I18nString TrialExpireSoonLessThanOneDay { get; }
        I18nString TrialExpireSoonOneDay { get; }
        I18nString TrialExpireSoonFewDaysMUL(object arg0);
        I18nString TrialExpireSoonLessThanOneDayMUL { get; }
        I18nString TrialExpireSoonOneDayMUL { get; }
        /// <summary>
        /// Parameters are declared arg1 first, then arg0, so the positional call
        /// ProLicenseExpireSoonFewDays(x, y) binds x to arg1 and y to arg0. The named call
        /// ProLicenseExpireSoonFewDays(arg0: y, arg1: x) is the same call, and an implementation
        /// receives the values in the declared order.
        /// </summary>
        I18nString ProLicenseExpireSoonFewDays(object arg1, object arg0);
        I18nString ProLicenseExpireSoonLessThanOneDay(object arg0);
        I18nString ProLicenseExpireSoonOneDay(object arg0);
        /// <summary>
        /// Each MUL form in this pro block takes exactly one argument fewer than its non-MUL
        /// counterpart: two against one for FewDays, and one against none for both LessThanOneDay
        /// and OneDay.
        /// </summary>
        I18nString ProLicenseExpireSoonFewDaysMUL(object arg0);
        I18nString ProLicenseExpireSoonLessThanOneDayMUL { get; }
        I18nString ProLicenseExpireSoonOneDayMUL { get; }
        I18nString ViewerIdentificationRequired { get; }
        I18nString PreviewThisLink { get; }
        I18nString PitchCommenter { get; }
        I18nString PitchEditor { get; }
        I18nString PitchViewer { get; }
        I18nString RemoveButton { get; }
        I18nString RemoveCurrentUserCollaboratorsMessage { get; }
        I18nString RemoveCurrentUserCollaboratorsInEditorSecondLine { get; }
        I18nString OnBoardingBubbleGetStarted { get; }
        I18nString AddCommentButton { get; }
        I18nString OnBoardingBubbleLink { get; }
        I18nString OnBoardingBubbleWelcome(object arg0);
        I18nString TermsOfUseDialogTitle { get; }
        I18nString TermsOfUseDialogDescription { get; }
        I18nString TermsOfUseDialogWhatsNew { get; }
        I18nString TermsOfUse { get; }
        I18nString FilterStringAllSupportedVideoFiles { get; }
        I18nString RemoveCurrentUserCollaboratorsInEditorFirstLine { get; }
        I18nString CreateLinkButton { get; }
        I18nString EnterLinkNameLabel { get; }
        I18nString EnterLinkNamePlaceHolder { get; }
        I18nString LinkDetailsTitle { get; }
        I18nString SaveChangesButton { get; }
        I18nString ExportPresentationExportAnyway { get; }
        I18nString ExportPresentationWarning { get; }
        I18nString EmailUsedInsteadOfName { get; }
        I18nString ShareViaLinkEdit { get; }
        I18nString ShareViaLinkPreview { get; }
        I18nString PrivacySettingMenuItem { get; }
        I18nString Discoverable { get; }
        I18nString PrivacySettingsPrivacyTitle { get; }
        I18nString PrivacySettingsPrivateDescription { get; }
        I18nString PrivacySettingsPrivateTitle { get; }
        I18nString PrivacySettingsPublicDescription { get; }
        I18nString PrivacySettingsPublicTitle { get; }
        I18nString FailedToLoadVisible { get; }
        I18nString FailedToModifyVisible { get; }
        I18nString LorvinoCardEditedLabel(object arg0);
        I18nString DiscoverableLorvinoTooltip { get; }
        I18nString DiscoverableLorvinoTooltipNotOwned { get; }
        I18nString LicenseExpiredSULContinueOnlineForFreeButtonText { get; }
        I18nString LicenseExpiredSULMessageFirstLine { get; }
        I18nString LicenseExpiredSULTitle { get; }
        I18nString LicenseExpiredSULUpgradeButtonText { get; }
        I18nString LicenseExpiredUpgradeRibbonButtonText { get; }
        I18nString LicenseExpiredSULMessageSecondLine { get; }
        I18nString LicenseExpiredMULAdminMessageFirstLine { get; }
        /// <summary>
        /// The MUL expiry texts take their argument only on the second line: for LicenseExpiredMUL
        /// the first line, third line and title are fixed, and the admin variant likewise takes its
        /// one value on its second line alone.
        /// </summary>
        I18nString LicenseExpiredMULAdminMessageSecondLine(object arg0);
        I18nString LicenseExpiredMULMessageFirstLine { get; }
        I18nString LicenseExpiredMULMessageSecondLine(object arg0);
        I18nString LicenseExpiredMULMessageThirdLine { get; }
        I18nString LicenseExpiredMULTitle { get; }
        I18nString LicenseExpiredMULUpgradeButtonText { get; }
        I18nString LicenseExpiredOnlineStateMessage { get; }
        I18nString LicenseExpiredOnlineStateTitle { get; }
        I18nString LicenseExpiredUpgradeStateButtonText { get; }
        I18nString LicenseExpiredUpgradeStateMessage { get; }
        I18nString LicenseExpiredUpgradeStateTitle { get; }
        I18nString LicenseExpiredCheckLicenseButtonText { get; }
        I18nString ForceLoggedOutMessage { get; }
        I18nString PitchCheckingForUpdates { get; }
        I18nString PitchCheckingForUpdatesFailed { get; }
        I18nString PitchDownloadingUpdates { get; }
        /// <summary>
        /// Most updater entries from here are fixed, but several take one, two or three arguments.
        /// Each must be called with exactly the count it declares, since these are fixed-arity
        /// methods rather than the params form used by GetTranslation.
        /// </summary>
        I18nString PitchDownloadingUpdatesDescription(object arg0, object arg1);
        I18nString PitchUpdaterApplyingReleasesFailed { get; }
        I18nString PitchUpdaterDownloadingUpdatesFailed { get; }
        I18nString PitchUpdaterInstallingUpdates { get; }
        I18nString PitchUpdaterRunInBackground { get; }
        I18nString PitchUpdaterContinueUpdate { get; }
        I18nString PitchUpdaterDoItLaterButton { get; }
        I18nString PitchUpdaterDownloadAndInstallUpdateButton { get; }
        I18nString PitchUpdaterNewAppVersionIsAvailableTitle(object arg0);
        I18nString PitchUpdaterRelaunchItNowButton { get; }
        I18nString PitchUpdaterShowReleaseNotesDescription(object arg0, object arg1, object arg2);
        I18nString PitchUpdaterShowReleaseNotesOnStartupDescription { get; }
        I18nString PitchUpdaterStopUpdateButton { get; }
        I18nString PitchUpdaterUpdateIsInProgress { get; }
        I18nString PitchUpdaterUpdateIsInProgressDescription(object arg0, object arg1);
        I18nString PitchUpdaterUpdateIsReadyDescription { get; }
        I18nString PitchUpdaterUpdateIsReadyTitle(object arg0);
        /// <summary>
        /// PitchUpdaterYouAreNowUpToDateTitle takes one argument, while
        /// PitchUpdaterYouAreUpToDateTitle two lines down is a fixed property. The names differ by
        /// one word and the shapes differ, so reaching for the wrong one surfaces as a compile
        /// error rather than as the wrong text.
        /// </summary>
        I18nString PitchUpdaterYouAreNowUpToDateTitle(object arg0);
        I18nString PitchUpdaterYouAreUpToDateDescription(object arg0, object arg1);
        I18nString PitchUpdaterYouAreUpToDateTitle { get; }
        I18nString PitchUpdaterNotNowButton { get; }
        I18nString RestartApplication { get; }
        I18nString PitchUpdateInProgressExitUponFinishing(object arg0);
        I18nString PitchCheckingForUpdatesFailedDescription { get; }
        I18nString PitchUpdaterApplyingReleasesFailedDescription { get; }
        I18nString PitchUpdaterDownloadingUpdatesFailedDescription { get; }
        I18nString RetryButton { get; }
        I18nString DeleteFolderText(object arg0);
        I18nString RemoveCurrentUserCollaborators { get; }
        I18nString RemoveCurrentUserCollaboratorsInEditor { get; }
        I18nString TrialExpiredDialogMessageSUL { get; }
        /// <summary>
        /// The two MUL trial-expired messages take one argument each, while
        /// TrialExpiredDialogMessageSUL is fixed.
        /// </summary>
        I18nString TrialExpiredDialogMessageMULNoAdmin(object arg0);
        I18nString TrialExpiredDialogMessageMULAdmin(object arg0);
        I18nString LicenseMismatchGetTheRightApp { get; }
        I18nString LicenseMismatchOtherAppNeededDescription(object arg0);
        I18nString LicenseMismatchOtherAppNeededTitle { get; }
        I18nString ConfirmCancelPdfExport { get; }
        I18nString PresenterViewButton { get; }
        I18nString ConfirmCancelPdfExportTitle { get; }
        I18nString PresenterViewTitle { get; }
        I18nString ExportButtonText { get; }
        /// <summary>
        /// ExportButtonTextExportingPage takes two arguments, whereas ExportButtonText and
        /// ExportButtonTextPreparing are fixed.
        /// </summary>
        I18nString ExportButtonTextExportingPage(object arg0, object arg1);
        I18nString ExportButtonTextPreparing { get; }
        I18nString ExportToPdfWindowTitle { get; }
        I18nString FeatureComingSoon { get; }
        I18nString ExportToPdfContextMenuItem { get; }
        I18nString PdfExportError { get; }
        I18nString PdfSaveError { get; }
        I18nString EditRightsNeededForLorvino { get; }
        I18nString Analytics { get; }
        I18nString PreviewLorvinoMenuItem { get; }
        I18nString StartLiveLorvinoMenuItem { get; }
        I18nString ShowInExplorerButtonText { get; }
        I18nString PdfExportInProgress { get; }
        I18nString ExportToPbiz { get; }
        I18nString PbizErrorDescription { get; }
        I18nString PbizErrorTitle { get; }
        I18nString PbizFileFilter { get; }
        I18nString ExportToPdfToolButton { get; }
        I18nString ExportToPortableToolButton { get; }
        I18nString LiveLorvinoButton { get; }
        I18nString PresenterViewToolButton { get; }
        I18nString LorvinoDetailsAnalyticsButton { get; }
        I18nString LorvinoDetailsAnalyticsDetails { get; }
        I18nString LorvinoDetailsAnalyticsLabel { get; }
        I18nString LorvinoDetailsAnalyticsLink { get; }
        I18nString ShareViewLinkToolButton { get; }
        I18nString SearchResults { get; }
        I18nString LorvinoDetailsCollaboratorToolbarLoading { get; }
        I18nString LorvinoDetailsCollaboratorToolbarNetworkError { get; }
        /// <summary>
        /// MoreCollaboratosTooltip takes three object arguments, so as with Description their order
        /// is held only by the call site.
        /// </summary>
        I18nString MoreCollaboratosTooltip(object arg0, object arg1, object arg2);
        I18nString ShareInvitedUserDoesntHaveLicenseForRole { get; }
        /// <summary>
        /// The Core and Pitch in-app message entries come in pairs with the same two-argument
        /// shape, so a caller choosing between the Core and Pitch form passes the same number of
        /// values; the ribbon button entry takes one and the ribbon text none.
        /// </summary>
        I18nString CoreInAppMessageLorvinoCardSubtitle(object arg0, object arg1);
        I18nString InAppMessageLorvinoCardTitle { get; }
        I18nString PitchInAppMessageLorvinoCardSubtitle(object arg0, object arg1);
        I18nString CoreInAppMessageAtNoSearchResult(object arg0, object arg1);
        I18nString PitchInAppMessageAtNoSearchResult(object arg0, object arg1);
        I18nString CoreInAppMessageRibbonButtonText(object arg0);
        I18nString CoreInAppMessageRibbonText { get; }
        I18nString CannotOpenPezFile { get; }
        I18nString CommentingPaywallSubTitle { get; }
        I18nString UseShareInsteadOfPezImport { get; }
        I18nString CommentingPaywallTitle { get; }
        I18nString LiveLorvinoPaywallSubtitle { get; }
        I18nString LiveLorvinoPaywallTitle { get; }
        I18nString PptImportPaywallSubitle { get; }
        I18nString PptImportPaywallTitle { get; }
        I18nString UpsellFeatures { get; }
        I18nString PaywallStartPbTeam { get; }
        I18nString UpsellDialogContactSales { get; }
        I18nString TemplateDialogTemplatesAvailableGetThemLater { get; }
        I18nString TemplateDialogTemplatesAvailableGetThemNow { get; }
        I18nString TemplateDialogDescriptionOnSuccess { get; }
        I18nString TemplateDialogTemplatesOnProgressIWillGetThemLater { get; }
        /// <summary>
        /// TemplateDialogTemplatesOnProgressNumberOfTemplatesDownloaded takes two arguments; every
        /// other TemplateDialog entry, here and further up, is fixed.
        /// </summary>
        I18nString TemplateDialogTemplatesOnProgressNumberOfTemplatesDownloaded(object arg0, object arg1);
        I18nString TemplateDialogTitleOnSuccess { get; }
        I18nString TemplateDialogDescriptionOnFailure { get; }
        I18nString TemplateDialogTitleOnFailure { get; }
        I18nString BluetoothFeatureDialogApply { get; }
        /// <summary>
        /// BluetoothFeatureDialogDescription and BluetoothFeatureDialogTitle each take one
        /// argument, while BluetoothFeatureDialogApply is fixed.
        /// </summary>
        I18nString BluetoothFeatureDialogDescription(object arg0);
        I18nString BluetoothFeatureDialogTitle(object arg0);
        I18nString UpdatingTemplatesStatusText { get; }
        I18nString AnalyticsAdvertisementInLink { get; }
        I18nString AnalyticsAdvertisementUpgrade { get; }
        I18nString AnalyticsPaywallSubtitle { get; }
        I18nString AnalyticsPaywallTitle { get; }
        I18nString AnalyticsPaywallFeatureList { get; }
        I18nString AnalyticsPaywallFeautreIntro { get; }
        I18nString UpgradeNowButton { get; }
        I18nString LorvinoDetailsViewSelectedLinkHeader { get; }
        I18nString UpgradeButton { get; }
        /// <summary>
        /// The view-time entries differ only in arity: HoursAndMinutesViewTime and
        /// MinutesAndSecondsViewTime take two arguments, the single-unit forms one, and
        /// ZeroViewTime none. Nothing here converts a value or picks among them, so the caller
        /// supplies both the choice of member and the values.
        /// </summary>
        I18nString HoursAndMinutesViewTime(object arg0, object arg1);
        I18nString HoursViewTime(object arg0);
        I18nString MinutesAndSecondsViewTime(object arg0, object arg1);
        I18nString MinutesViewTime(object arg0);
        I18nString SecondsViewTime(object arg0);
        I18nString ZeroViewTime { get; }
        I18nString AverageCompletionRate { get; }
        I18nString BreakdownByUser { get; }
        I18nString FirstOpened { get; }
        I18nString LastOpened { get; }
        I18nString NumberOfViewers { get; }
        I18nString NumberOfViews { get; }
        I18nString Pages { get; }
        I18nString PageViewSummary { get; }
        I18nString TotalViewTimes { get; }
        I18nString TrackingStarted { get; }
        I18nString AnonymousViewer(object arg0);
        I18nString NotOpenedYet { get; }
        I18nString AnalyticsOnAir { get; }
        I18nString TurnOnTracking { get; }
        I18nString CannotShowOfflineLinks { get; }
        I18nString CouldNotLoadAnalytics { get; }
        I18nString CreateFirstLink { get; }
        I18nString DetailsViewCouldNotRemoveLink { get; }
        I18nString LoadingLinkList { get; }
        I18nString TryAgainLoadAnalytics { get; }
        /// <summary>
        /// StoryboardCurrentPage, TimeSpentOnStoryboardStepLabel and OfflineAnalyitcsWarning each
        /// take one argument, while the link and analytics entries around them are fixed.
        /// </summary>
        I18nString StoryboardCurrentPage(object arg0);
        I18nString TimeSpentOnStoryboardStepLabel(object arg0);
        I18nString OfflineAnalyitcsWarning(object arg0);
        I18nString CannotCreateNewLinkOffline { get; }
        I18nString CannotCreateNewLinkOfflineEmptyList { get; }
        I18nString LinkHasNoCachedAnalyticsData { get; }
        I18nString CouldNotLoadLinkData { get; }
        I18nString DetailViewOnboardingAnalytics { get; }
        I18nString DetailViewOnboardingCreateAdditionalLink { get; }
        I18nString DetailViewOnboardingCreateFirstLink { get; }
        I18nString DetailViewOnboardingCreateLinkNonGettingStarted { get; }
        I18nString DetailViewOnboardingPresent { get; }
        I18nString DetailViewOnboardingTurnOnTracking { get; }
        I18nString DetailViewPromotionBubbleContent { get; }
        I18nString DetailViewPromotionBubbleTitle { get; }
        I18nString LoginWithGoogle { get; }
        I18nString PasswordWatermark { get; }
        I18nString UsernameWatermark { get; }
        I18nString GoogleSsoContactSupport { get; }
        I18nString GoogleSsoEmailSentDescription { get; }
        I18nString GoogleSsoEmailSentTitle { get; }
        I18nString CannotLoginWithTokenWhileLoggedInDescription { get; }
        I18nString CannotLoginWithTokenWhileLoggedInTitle { get; }
        I18nString String1 { get; }
        I18nString GoogleSsoNotLorvinoUserDescription { get; }
        I18nString GoogleSsoNotLorvinoUserSignUp { get; }
        I18nString GoogleSsoNotLorvinoUserTitle { get; }
        I18nString LicenseExpirationMultiLine { get; }
        I18nString LicenseExpirationMultiLineMigrationNeeded { get; }
        I18nString PitchSaveTakesLongerTimeDescription { get; }
        I18nString PitchSaveTakesLongerTimeTitle { get; }
        I18nString SavingLorvinoBeforeClosingDescription { get; }
        I18nString LorvinoDownloadFailDialogText { get; }
        /// <summary>
        /// DeleteLorvinoLocal and DeleteLorvinoOffline are fixed, matching the fixed
        /// DeleteLorvinoLocalFirstLine/SecondLine and DeleteLorvinoOfflineFirstLine/SecondLine,
        /// whereas DeleteLorvinoOnline two lines down takes one argument, just as
        /// DeleteLorvinoOnlineFirstLine does.
        /// </summary>
        I18nString DeleteLorvinoLocal { get; }
        I18nString DeleteLorvinoOffline { get; }
        I18nString DeleteLorvinoOnline(object arg0);
        I18nString CheckBrowserText { get; }
        I18nString CheckBrowserTitle { get; }
        /// <summary>
        /// ShortcutTextWithControlKey takes one untyped argument and returns I18nString, while
        /// GetTranslatedShortcut at the end takes typed Key and ModifierKeys values. ControlKeyText
        /// further up is a fixed entry, and none of the three depends on the others.
        /// </summary>
        I18nString ShortcutTextWithControlKey(object arg0);
        I18nString AllowInsertMediaWithConversionText { get; }
        I18nString TemplateChooserTitle { get; }
        I18nString TemplateChooserBackToTemplates { get; }
        I18nString TemplateChooserUseTemplate { get; }
        I18nString DirectXRequiredCaption { get; }
        I18nString DirectXRequiredMessage { get; }
        I18nString SystemRequirementsButton { get; }
        I18nString LorvinoRemoteButton { get; }
        I18nString LorvinoRemoteMenuItem { get; }
        I18nString EmptyTemplateGroupPlaceholder { get; }
        I18nString TemplateChooserCategoriesLabel { get; }
        I18nString SkillLevelMaster { get; }
        I18nString SkillLevelNovice { get; }
        I18nString SkillLevelSkilled { get; }
        I18nString TemplateChooserAllTemplatesFilter { get; }
        I18nString MasterDescription { get; }
        I18nString NoviceDescription { get; }
        I18nString SkillDescriptionDialogGotIt { get; }
        I18nString SkilledDescription { get; }
        I18nString SkillLevelsInLorvino { get; }
        I18nString TemplateChooserFilterByColorLabel { get; }
        I18nString ClearFilterButton { get; }
        I18nString TemplateChooserFilteredByColorLabel { get; }
        /// <summary>
        /// LorvinoHasUnknownElementDescription takes one argument; LorvinoHasUnknownElementTitle is
        /// fixed.
        /// </summary>
        I18nString LorvinoHasUnknownElementDescription(object arg0);
        I18nString LorvinoHasUnknownElementTitle { get; }
        I18nString UpdateButton { get; }
        I18nString WebGLUnavailableDescription { get; }
        I18nString WebGLUnavailableTitle { get; }
        I18nString AddCollaboratorsMenuItemTooltip { get; }
        I18nString AddToFolderMenuItemTooltip { get; }
        I18nString DeleteMenuItemTooltip { get; }
        I18nString DownloadMenuItemTooltip { get; }
        I18nString ExportPdfMenuItemTooltip { get; }
        I18nString LiveLorvinoMenuItemTooltip { get; }
        I18nString MakeACopyMenuItemTooltip { get; }
        I18nString PresenterViewMenuItemTooltip { get; }
        I18nString LorvinoRemoteMenuItemTooltip { get; }
        I18nString SetPrivacyMenuItemTooltip { get; }
        I18nString ShareViewLinkMenuItemTooltip { get; }
        I18nString ViewAnalyticsMenuItemTooltip { get; }
        I18nString LiveLorvinoMenuItemTooltipOffline { get; }
        I18nString AddToFolderMenuItemTooltipDisabled { get; }
        I18nString DeleteMenuItemTooltipDisabled { get; }
        I18nString EditMenuItemTooltipCommenter { get; }
        I18nString EditMenuItemTooltipViewer { get; }
        I18nString LiveLorvinoMenuItemTooltipPaywall { get; }
        I18nString MakeACopyMenuItemTooltipDisabled { get; }
        I18nString SetPrivacyMenuItemTooltipDisabled { get; }
        I18nString ViewAnalyticsMenuItemTooltipPaywall { get; }
        /// <summary>
        /// In this PitchCollaborators block, AnyoneAtTeam, TeamShareDescription, Members and
        /// OutsideTeam each take one argument, while Title and TeamShareToolTip are fixed.
        /// </summary>
        I18nString PitchCollaboratorsAnyoneAtTeam(object arg0);
        I18nString PitchCollaboratorsTitle { get; }
        I18nString PitchCollaboratorsTeamShareDescription(object arg0);
        I18nString PitchCollaboratorsMembers(object arg0);
        I18nString PitchCollaboratorsTeamShareToolTip { get; }
        I18nString PitchCollaboratorsOutsideTeam(object arg0);
        I18nString FailedToChangeCollaboratorPermission { get; }
        I18nString SavingChanges { get; }
        I18nString TeamShareGeneralError { get; }
        I18nString InvitationSent { get; }
        I18nString CollaboratorAlreadyAddedErrorMessage { get; }

        /// <summary>
        /// Because arguments is a params array, GetTranslation("k") passes an empty array and
        /// GetTranslation("k", 1, 2) builds an object[] holding both boxed values. A lone object[]
        /// is passed as the array itself rather than wrapped, while an int[] is not an object[] and
        /// so becomes a single element. A lone null literal binds to the array, so arguments
        /// arrives as null, not as an array holding null. Nothing in the signature checks
        /// resourceKey.
        /// </summary>
        I18nString GetTranslation(string resourceKey, params object[] arguments);
        /// <summary>
        /// ModifierKeys is a flags enum, so a combination such as ModifierKeys.Control |
        /// ModifierKeys.Shift arrives as one value, and ModifierKeys.None, which is zero, means no
        /// modifier; Key carries a single key. Unlike the file-filter methods, the result is an
        /// I18nString.
        /// </summary>
        I18nString GetTranslatedShortcut(Key key, ModifierKeys modifiers);

        /// <summary>
        /// This overload and the next return string rather than I18nString, and this one takes the
        /// whole filter as a single string.
        /// </summary>
        string GetTranslatedFileExtensionFilter(string extensionFilter);

        /// <summary>
        /// Each nullable flag can be true, false or null, giving 27 combinations, and the contract
        /// does not say how null differs from false. A call that passes only a string binds to the
        /// one-parameter overload above, because this one declares no default values.
        /// </summary>
        string GetTranslatedFileExtensionFilter(string extensions, bool? ppt, bool? video, bool? audio);
    }
}
