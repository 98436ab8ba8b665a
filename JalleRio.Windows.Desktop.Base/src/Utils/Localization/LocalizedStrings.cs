/*
 * Supplies user-facing texts as I18nString objects looked up by resource key, and builds the
 * label-plus-pattern strings for file dialogs. Each property or method passes its own key, plus
 * any caller values in order, to GetTranslation. GetTranslation wraps them, together with the
 * localization manager's CurrentUICulture, in a new LocalizedString. Nothing is cached: the
 * culture is read again on every member access, so each object gets the culture current when it is
 * made. GetTranslatedShortcut does the same for key chords. Both filter builders pick a key,
 * resolve it at once through GetTranslation and its Value, and append the extension patterns.
 */
using System;
using System.Linq;
using System.Windows.Input;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;

namespace JalleRio.Windows.Desktop.Utils.Localization
{
    /// <summary>
    /// The members below come in two shapes. Keys without a slot are read-only properties. Keys
    /// with slots are methods whose object parameters are forwarded, in declaration order, as the
    /// params array of GetTranslation. The class keeps no translated text itself; every member
    /// builds a new result on each call.
    /// </summary>
    public class LocalizedStrings : I18n
    {
        /// <summary>
        /// The only state of the class, set once in the constructor and read on every lookup. Its
        /// CurrentUICulture is fetched at each call rather than stored, so the class never holds a
        /// culture of its own and always follows whatever the manager reports at that moment.
        /// </summary>
        private readonly ILocalizationManager localizationManager;

        /// <summary>
        /// A property with no slot: each get calls GetTranslation with the key alone, so the params
        /// array arrives empty (length 0, not null). Every read returns a new object rather than a
        /// cached one, so two reads in a row give two distinct instances that compare by reference
        /// as different.
        /// </summary>
        public I18nString AllPrezisFilter { get { return GetTranslation("AllPrezisFilter"); } }
        /// <summary>
        /// The string literal is the resource key and matches the property name character for
        /// character. Renaming the property alone leaves the requested key unchanged, while editing
        /// only the literal makes the property ask for a different resource. Both sides need
        /// changing together to keep them aligned.
        /// </summary>
        public I18nString CancelButton { get { return GetTranslation("CancelButton"); } }
        public I18nString CheckForUpdates { get { return GetTranslation("CheckForUpdates"); } }
        public I18nString DeleteLorvinoButton { get { return GetTranslation("DeleteLorvinoButton"); } }
        public I18nString DeleteLorvinoOnlineSecondLine { get { return GetTranslation("DeleteLorvinoOnlineSecondLine"); } }
        /// <summary>
        /// Keys whose text has a slot are methods rather than properties. The single object
        /// argument becomes arguments[0]. Because its static type is object, which is not
        /// convertible to object[], C# builds a one-element array even when the caller passes null.
        /// So DeleteLorvinoTitle(null) sends [null], not a null array.
        /// </summary>
        public I18nString DeleteLorvinoTitle(object arg0) { return GetTranslation("DeleteLorvinoTitle", arg0); }
        public I18nString DeleteLorvinoMenuItem { get { return GetTranslation("DeleteLorvinoMenuItem"); } }
        /// <summary>
        /// Value-type arguments are boxed on the way in: passing the int 3 stores a boxed 3 in
        /// arguments[0]. This class does no formatting, conversion or culture handling of the value
        /// itself. It only passes the value on.
        /// </summary>
        public I18nString DeleteLorvinoOnlineFirstLine(object arg0) { return GetTranslation("DeleteLorvinoOnlineFirstLine", arg0); }
        /// <summary>
        /// The argument is forwarded untouched, with no trimming, null check or conversion.
        /// Whatever the caller passes is what the new object receives as its first argument.
        /// </summary>
        public I18nString GreetingText(object arg0) { return GetTranslation("GreetingText", arg0); }
        public I18nString Login { get { return GetTranslation("Login"); } }
        public I18nString LoginFailedMessage { get { return GetTranslation("LoginFailedMessage"); } }
        public I18nString Logout { get { return GetTranslation("Logout"); } }
        public I18nString OwnedByMePrezisFilter { get { return GetTranslation("OwnedByMePrezisFilter"); } }
        public I18nString Password { get { return GetTranslation("Password"); } }
        public I18nString RenameLorvino { get { return GetTranslation("RenameLorvino"); } }
        public I18nString SearchMenu { get { return GetTranslation("SearchMenu"); } }
        public I18nString SearchLorvino { get { return GetTranslation("SearchLorvino"); } }
        public I18nString SearchResult { get { return GetTranslation("SearchResult"); } }
        public I18nString SharedPrezisFilter { get { return GetTranslation("SharedPrezisFilter"); } }
        public I18nString SyncedPrezisView { get { return GetTranslation("SyncedPrezisView"); } }
        /// <summary>
        /// NotSyncingStatusText and NotSyncingStatusTextWithTime further down are separate keys.
        /// This one takes no argument, so code that has a time to show must call the method form
        /// instead of this property.
        /// </summary>
        public I18nString NotSyncingStatusText { get { return GetTranslation("NotSyncingStatusText"); } }
        public I18nString SyncingStatusText { get { return GetTranslation("SyncingStatusText"); } }
        public I18nString UpdateAvailable { get { return GetTranslation("UpdateAvailable"); } }
        /// <summary>
        /// One argument, forwarded as arguments[0]. Like every method here, it is built again on
        /// each call with the culture the manager reports at that moment.
        /// </summary>
        public I18nString UpdaterDialogTitle(object arg0) { return GetTranslation("UpdaterDialogTitle", arg0); }
        public I18nString Username { get { return GetTranslation("Username"); } }
        /// <summary>
        /// HourAgoSingular and HoursAgoPlural each take the count but use different keys. This
        /// class does not choose between them by number, so the caller must: HourAgoSingular(1) for
        /// one hour, HoursAgoPlural(5) for five. Each sends its count as arguments[0].
        /// </summary>
        public I18nString HourAgoSingular(object arg0) { return GetTranslation("HourAgoSingular", arg0); }
        public I18nString HoursAgoPlural(object arg0) { return GetTranslation("HoursAgoPlural", arg0); }
        /// <summary>
        /// JustNow, MinutesAgo and Yesterday are independent keys. Any time threshold that decides
        /// which one applies lies outside this class. Only MinutesAgo carries a value.
        /// </summary>
        public I18nString JustNow { get { return GetTranslation("JustNow"); } }
        public I18nString MinutesAgo(object arg0) { return GetTranslation("MinutesAgo", arg0); }
        public I18nString Yesterday { get { return GetTranslation("Yesterday"); } }
        /// <summary>
        /// Close here and CloseButton further down name different resource keys, so they can hold
        /// different texts. Changing the resource behind one leaves the other as it is. The same
        /// holds for Retry and RetryButton, and for OK and OkButton.
        /// </summary>
        public I18nString Close { get { return GetTranslation("Close"); } }
        public I18nString LorvinoDownloadFailDialogTextLine1 { get { return GetTranslation("LorvinoDownloadFailDialogTextLine1"); } }
        public I18nString LorvinoDownloadFailDialogTextLine2 { get { return GetTranslation("LorvinoDownloadFailDialogTextLine2"); } }
        public I18nString LorvinoDownloadFailDialogTitle { get { return GetTranslation("LorvinoDownloadFailDialogTitle"); } }
        public I18nString Retry { get { return GetTranslation("Retry"); } }
        public I18nString Offline { get { return GetTranslation("Offline"); } }
        /// <summary>
        /// The multiple and single unsynced forms are separate keys that both take one argument.
        /// Choosing between them by count is left to the caller, and each sends its value as
        /// arguments[0].
        /// </summary>
        public I18nString MultipleUnsyncedLorvinoText(object arg0) { return GetTranslation("MultipleUnsyncedLorvinoText", arg0); }
        public I18nString SingleUnsyncedLorvinoText(object arg0) { return GetTranslation("SingleUnsyncedLorvinoText", arg0); }
        public I18nString LorvinoCardNotDownloadedYetOfflineText { get { return GetTranslation("LorvinoCardNotDownloadedYetOfflineText"); } }
        public I18nString LorvinoCardNotDownloadedText { get { return GetTranslation("LorvinoCardNotDownloadedText"); } }
        public I18nString Open { get { return GetTranslation("Open"); } }
        /// <summary>
        /// Only the first line of this dialog takes an argument; the second line and the title
        /// below are plain properties. So each part of the dialog is a separate lookup with its own
        /// key and its own new object.
        /// </summary>
        public I18nString ShowDownloadFailedOlderVersionAvailableDialogFirstLine(object arg0) { return GetTranslation("ShowDownloadFailedOlderVersionAvailableDialogFirstLine", arg0); }
        public I18nString ShowDownloadFailedOlderVersionAvailableDialogSecondLine { get { return GetTranslation("ShowDownloadFailedOlderVersionAvailableDialogSecondLine"); } }
        public I18nString ShowDownloadFailedOlderVersionAvailableDialogTitle { get { return GetTranslation("ShowDownloadFailedOlderVersionAvailableDialogTitle"); } }
        public I18nString TryAgain { get { return GetTranslation("TryAgain"); } }
        public I18nString EditAnyway { get { return GetTranslation("EditAnyway"); } }
        public I18nString DownloadNewVersion { get { return GetTranslation("DownloadNewVersion"); } }
        public I18nString PresentDownloadedVersion { get { return GetTranslation("PresentDownloadedVersion"); } }
        public I18nString ViewerLorvinoHasNewVersionFirstLine { get { return GetTranslation("ViewerLorvinoHasNewVersionFirstLine"); } }
        public I18nString ViewerLorvinoHasNewVersionTitle { get { return GetTranslation("ViewerLorvinoHasNewVersionTitle"); } }
        public I18nString ViewerLorvinoHasNewVersionSecondLine { get { return GetTranslation("ViewerLorvinoHasNewVersionSecondLine"); } }
        public I18nString OfflineLoginFailedMessage { get { return GetTranslation("OfflineLoginFailedMessage"); } }
        public I18nString DeleteLorvinoOfflineFirstLine { get { return GetTranslation("DeleteLorvinoOfflineFirstLine"); } }
        public I18nString DeleteLorvinoOfflineSecondLine { get { return GetTranslation("DeleteLorvinoOfflineSecondLine"); } }
        /// <summary>
        /// The filter-label keys such as this one are also read by name inside the two filter
        /// builders at the end of the class. There the same literals are passed to GetTranslation
        /// directly, not through these properties. Renaming a property therefore leaves the
        /// builders unaffected, but changing a key literal must be done in both places.
        /// </summary>
        public I18nString FilterStringAllSupportedMediaFiles { get { return GetTranslation("FilterStringAllSupportedMediaFiles"); } }
        public I18nString AllowButton { get { return GetTranslation("AllowButton"); } }
        public I18nString AllowInsertMediaWithConversionTextLine1 { get { return GetTranslation("AllowInsertMediaWithConversionTextLine1"); } }
        public I18nString AllowInsertMediaWithConversionTitle { get { return GetTranslation("AllowInsertMediaWithConversionTitle"); } }
        public I18nString MediaWithConversionInsertOfflineMessage { get { return GetTranslation("MediaWithConversionInsertOfflineMessage"); } }
        public I18nString MediaWithConversionInsertOfflineTitle { get { return GetTranslation("MediaWithConversionInsertOfflineTitle"); } }
        public I18nString FilterStringAllSupportedAudioFiles { get { return GetTranslation("FilterStringAllSupportedAudioFiles"); } }
        public I18nString FilterStringPowerpointFiles { get { return GetTranslation("FilterStringPowerpointFiles"); } }
        public I18nString OK { get { return GetTranslation("OK"); } }
        public I18nString AllowInsertMediaWithConversionTextLine2 { get { return GetTranslation("AllowInsertMediaWithConversionTextLine2"); } }
        public I18nString SearchForText { get { return GetTranslation("SearchForText"); } }
        public I18nString SearchNoResult { get { return GetTranslation("SearchNoResult"); } }
        public I18nString SearchTryAgain { get { return GetTranslation("SearchTryAgain"); } }
        public I18nString Viewer { get { return GetTranslation("Viewer"); } }
        public I18nString Email { get { return GetTranslation("Email"); } }
        public I18nString Signup { get { return GetTranslation("Signup"); } }
        public I18nString Or { get { return GetTranslation("Or"); } }
        public I18nString PresentLorvinoMenuItem { get { return GetTranslation("PresentLorvinoMenuItem"); } }
        /// <summary>
        /// Even the One form takes an argument. The caller passes the count in both cases, for
        /// example NumberOfPrezisOne(1) or NumberOfPrezisMore(7), and only the requested key
        /// differs.
        /// </summary>
        public I18nString NumberOfPrezisMore(object arg0) { return GetTranslation("NumberOfPrezisMore", arg0); }
        public I18nString NumberOfPrezisOne(object arg0) { return GetTranslation("NumberOfPrezisOne", arg0); }
        public I18nString OfflineSyncToolTip { get { return GetTranslation("OfflineSyncToolTip"); } }
        public I18nString FilterStringAllSupportedImages { get { return GetTranslation("FilterStringAllSupportedImages"); } }
        /// <summary>
        /// The value passed becomes arguments[0]. The result is an I18nString like every member
        /// here, so code that needs a plain string must read its Value, as the filter builders at
        /// the end of the class do.
        /// </summary>
        public I18nString CopyOf(object arg0) { return GetTranslation("CopyOf", arg0); }
        public I18nString MakeACopyMenuItem { get { return GetTranslation("MakeACopyMenuItem"); } }
        public I18nString DeleteLorvinoLocalFirstLine { get { return GetTranslation("DeleteLorvinoLocalFirstLine"); } }
        public I18nString DeleteLorvinoLocalSecondLine { get { return GetTranslation("DeleteLorvinoLocalSecondLine"); } }
        public I18nString ConflictDialogTextFirstLine { get { return GetTranslation("ConflictDialogTextFirstLine"); } }
        /// <summary>
        /// In this dialog the first text line is a plain property while the second takes one
        /// argument. The two lines are therefore fetched through different shapes of member even
        /// though they belong together.
        /// </summary>
        public I18nString ConflictDialogTextSecondLine(object arg0) { return GetTranslation("ConflictDialogTextSecondLine", arg0); }
        public I18nString ConflictResolutionKeepBothOption { get { return GetTranslation("ConflictResolutionKeepBothOption"); } }
        public I18nString ConflictResolutionKeepOfflineVersion { get { return GetTranslation("ConflictResolutionKeepOfflineVersion"); } }
        public I18nString ConflictResolutionKeepOnlineVersion { get { return GetTranslation("ConflictResolutionKeepOnlineVersion"); } }
        public I18nString ForgotYourPassword { get { return GetTranslation("ForgotYourPassword"); } }
        public I18nString Download { get { return GetTranslation("Download"); } }
        public I18nString Downloading { get { return GetTranslation("Downloading"); } }
        public I18nString LorvinoCardDownloadFailed { get { return GetTranslation("LorvinoCardDownloadFailed"); } }
        public I18nString LorvinoCardNewVersionAvailable { get { return GetTranslation("LorvinoCardNewVersionAvailable"); } }
        public I18nString LorvinoCardConflictText { get { return GetTranslation("LorvinoCardConflictText"); } }
        public I18nString LorvinoCardResolveConflict { get { return GetTranslation("LorvinoCardResolveConflict"); } }
        public I18nString LorvinoCardConflictTextWithEditorOpened { get { return GetTranslation("LorvinoCardConflictTextWithEditorOpened"); } }
        public I18nString DownloadingLorvinoContent { get { return GetTranslation("DownloadingLorvinoContent"); } }
        /// <summary>
        /// Unlike the count pairs above, the one-remaining form here is a property without an
        /// argument. Only this more-remaining form carries a number, sent as arguments[0], for
        /// example SyncStatusMoreRemaining(4) sends [4].
        /// </summary>
        public I18nString SyncStatusMoreRemaining(object arg0) { return GetTranslation("SyncStatusMoreRemaining", arg0); }
        public I18nString SyncStatusOneRemaining { get { return GetTranslation("SyncStatusOneRemaining"); } }
        public I18nString LorvinoCardSyncToolTipDownload { get { return GetTranslation("LorvinoCardSyncToolTipDownload"); } }
        public I18nString LorvinoCardSyncToolTipUpload { get { return GetTranslation("LorvinoCardSyncToolTipUpload"); } }
        public I18nString Warning { get { return GetTranslation("Warning"); } }
        public I18nString LorvinoCardUploadFailed { get { return GetTranslation("LorvinoCardUploadFailed"); } }
        public I18nString LorvinoCardDownloadSucceeded { get { return GetTranslation("LorvinoCardDownloadSucceeded"); } }
        public I18nString LorvinoCardWaitingForFirstDownload { get { return GetTranslation("LorvinoCardWaitingForFirstDownload"); } }
        public I18nString OfflineStatusText { get { return GetTranslation("OfflineStatusText"); } }
        public I18nString NewLorvino { get { return GetTranslation("NewLorvino"); } }
        public I18nString SaveFailed { get { return GetTranslation("SaveFailed"); } }
        public I18nString SavingLorvinoBeforeClosingTitle { get { return GetTranslation("SavingLorvinoBeforeClosingTitle"); } }
        public I18nString RetrySave { get { return GetTranslation("RetrySave"); } }
        public I18nString BackToEdit { get { return GetTranslation("BackToEdit"); } }
        public I18nString CloseAnyway { get { return GetTranslation("CloseAnyway"); } }
        public I18nString LicenseExpirationFirstLine { get { return GetTranslation("LicenseExpirationFirstLine"); } }
        public I18nString LicenseExpirationRetryLogin { get { return GetTranslation("LicenseExpirationRetryLogin"); } }
        public I18nString LicenseExpirationSecondLine { get { return GetTranslation("LicenseExpirationSecondLine"); } }
        /// <summary>
        /// Two arguments are forwarded in declaration order: arg0 becomes arguments[0] and arg1
        /// becomes arguments[1]. LicenseExpirationTitle(a, b) sends [a, b], so swapping the values
        /// at the call site swaps which slot each one fills.
        /// </summary>
        public I18nString LicenseExpirationTitle(object arg0, object arg1) { return GetTranslation("LicenseExpirationTitle", arg0, arg1); }
        public I18nString LicenseExpirationUpgrade { get { return GetTranslation("LicenseExpirationUpgrade"); } }
        /// <summary>
        /// The time value goes into arguments[0]. The plain NotSyncingStatusText property above is
        /// a different key with no slot.
        /// </summary>
        public I18nString NotSyncingStatusTextWithTime(object arg0) { return GetTranslation("NotSyncingStatusTextWithTime", arg0); }
        public I18nString LoginWithFacebook { get { return GetTranslation("LoginWithFacebook"); } }
        public I18nString Languages { get { return GetTranslation("Languages"); } }
        public I18nString RequestRestartForLanguageChange { get { return GetTranslation("RequestRestartForLanguageChange"); } }
        public I18nString RequestRestartForLanguageChangeTitle { get { return GetTranslation("RequestRestartForLanguageChangeTitle"); } }
        public I18nString SystemDefault { get { return GetTranslation("SystemDefault"); } }
        public I18nString ExportToPez { get { return GetTranslation("ExportToPez"); } }
        public I18nString ImportToPez { get { return GetTranslation("ImportToPez"); } }
        /// <summary>
        /// Although its text is a file filter, this member returns an I18nString like the others
        /// and does not go through the filter builders at the end of the class. Its one argument is
        /// forwarded as arguments[0] and no pipe or pattern is added here.
        /// </summary>
        public I18nString PezFileFilter(object arg0) { return GetTranslation("PezFileFilter", arg0); }
        public I18nString ExportingInProgress { get { return GetTranslation("ExportingInProgress"); } }
        public I18nString ExportingSucceeded { get { return GetTranslation("ExportingSucceeded"); } }
        public I18nString ExportingLorvinoFailedDialogDefaultButton { get { return GetTranslation("ExportingLorvinoFailedDialogDefaultButton"); } }
        public I18nString PezExportAssetNotFoundInRepoErrorMessage { get { return GetTranslation("PezExportAssetNotFoundInRepoErrorMessage"); } }
        public I18nString PezExportAssetNotFoundInRepoErrorTitle { get { return GetTranslation("PezExportAssetNotFoundInRepoErrorTitle"); } }
        public I18nString PezExportChooseAnotherErrorTitle { get { return GetTranslation("PezExportChooseAnotherErrorTitle"); } }
        public I18nString PezExportNoPermissionToWriteFileErrorMessage { get { return GetTranslation("PezExportNoPermissionToWriteFileErrorMessage"); } }
        public I18nString PezExportNotEnoughDiskSpaceErrorMessage { get { return GetTranslation("PezExportNotEnoughDiskSpaceErrorMessage"); } }
        public I18nString PezExportNotEnoughDiskSpaceErrorTitle { get { return GetTranslation("PezExportNotEnoughDiskSpaceErrorTitle"); } }
        public I18nString PezExportUnknownErrorTitle { get { return GetTranslation("PezExportUnknownErrorTitle"); } }
        public I18nString PezExportUnkownErrorMessage { get { return GetTranslation("PezExportUnkownErrorMessage"); } }
        public I18nString FacebookUserAssociationErrorErrorMessage { get { return GetTranslation("FacebookUserAssociationErrorErrorMessage"); } }
        public I18nString ExportingLorvinoFailedDialogEditButton { get { return GetTranslation("ExportingLorvinoFailedDialogEditButton"); } }
        public I18nString ExportingLorvinoFailedDialogExportAnywayButton { get { return GetTranslation("ExportingLorvinoFailedDialogExportAnywayButton"); } }
        public I18nString ImportConflictDialogImportButton { get { return GetTranslation("ImportConflictDialogImportButton"); } }
        public I18nString ImportConflictDialogOpenButton { get { return GetTranslation("ImportConflictDialogOpenButton"); } }
        public I18nString ImportConflictDialogTextFirstLine { get { return GetTranslation("ImportConflictDialogTextFirstLine"); } }
        public I18nString ImportConflictDialogTextSecondLine { get { return GetTranslation("ImportConflictDialogTextSecondLine"); } }
        public I18nString ImportConflictDialogTitle { get { return GetTranslation("ImportConflictDialogTitle"); } }
        public I18nString SettingsButtonText { get { return GetTranslation("SettingsButtonText"); } }
        public I18nString ImportFailureDescriptionLine1 { get { return GetTranslation("ImportFailureDescriptionLine1"); } }
        public I18nString ImportFailureDescriptionLine2 { get { return GetTranslation("ImportFailureDescriptionLine2"); } }
        public I18nString ImportFailureTitle { get { return GetTranslation("ImportFailureTitle"); } }
        public I18nString ImportingInProgress { get { return GetTranslation("ImportingInProgress"); } }
        public I18nString ImportingSucceeded { get { return GetTranslation("ImportingSucceeded"); } }
        /// <summary>
        /// One argument, forwarded as arguments[0]. The neighbouring conflict title and option keys
        /// are properties without slots.
        /// </summary>
        public I18nString ConflictResolutionDialogQuestion(object arg0) { return GetTranslation("ConflictResolutionDialogQuestion", arg0); }
        public I18nString ConflictResolutionDialogTitle { get { return GetTranslation("ConflictResolutionDialogTitle"); } }
        public I18nString ConflictDesktopVersion { get { return GetTranslation("ConflictDesktopVersion"); } }
        /// <summary>
        /// ConflictModifiedLabel takes one value while ConflictNewerLabel next to it takes none.
        /// Both are built fresh on each call.
        /// </summary>
        public I18nString ConflictModifiedLabel(object arg0) { return GetTranslation("ConflictModifiedLabel", arg0); }
        public I18nString ConflictNewerLabel { get { return GetTranslation("ConflictNewerLabel"); } }
        public I18nString ConflictOnlineVersion { get { return GetTranslation("ConflictOnlineVersion"); } }
        public I18nString ConflictResolutionKeepSelected { get { return GetTranslation("ConflictResolutionKeepSelected"); } }
        public I18nString ConflictResolutionKeepDesktopVersion { get { return GetTranslation("ConflictResolutionKeepDesktopVersion"); } }
        public I18nString PrivacyAndShare { get { return GetTranslation("PrivacyAndShare"); } }
        public I18nString Editor { get { return GetTranslation("Editor"); } }
        public I18nString Owner { get { return GetTranslation("Owner"); } }
        public I18nString ShareDialogAdd { get { return GetTranslation("ShareDialogAdd"); } }
        public I18nString ShareDialogAddCollaboratorsToShare { get { return GetTranslation("ShareDialogAddCollaboratorsToShare"); } }
        public I18nString ShareDialogAllowDuplication { get { return GetTranslation("ShareDialogAllowDuplication"); } }
        public I18nString ShareDialogAnyone { get { return GetTranslation("ShareDialogAnyone"); } }
        public I18nString ShareDialogAnyoneDescription { get { return GetTranslation("ShareDialogAnyoneDescription"); } }
        public I18nString ShareDialogCollaborators { get { return GetTranslation("ShareDialogCollaborators"); } }
        public I18nString CopyLink { get { return GetTranslation("CopyLink"); } }
        public I18nString ShareDialogMyCollaborators { get { return GetTranslation("ShareDialogMyCollaborators"); } }
        public I18nString ShareDialogMyCollaboratorsDescription { get { return GetTranslation("ShareDialogMyCollaboratorsDescription"); } }
        public I18nString ShareDialogPrivacyAndShare { get { return GetTranslation("ShareDialogPrivacyAndShare"); } }
        public I18nString ShareDialogRemoveFromLorvino { get { return GetTranslation("ShareDialogRemoveFromLorvino"); } }
        public I18nString ShareDialogReusable { get { return GetTranslation("ShareDialogReusable"); } }
        public I18nString ShareDialogShareOrRemote { get { return GetTranslation("ShareDialogShareOrRemote"); } }
        public I18nString ShareDialogViewOnly { get { return GetTranslation("ShareDialogViewOnly"); } }
        public I18nString ShareDialogWhoCanSee { get { return GetTranslation("ShareDialogWhoCanSee"); } }
        public I18nString ShareDialogWithTheLink { get { return GetTranslation("ShareDialogWithTheLink"); } }
        public I18nString ShareDialogWithTheLinkDescription { get { return GetTranslation("ShareDialogWithTheLinkDescription"); } }
        public I18nString ShareDialogTypeName { get { return GetTranslation("ShareDialogTypeName"); } }
        public I18nString ShareDialogAnyoneHeader { get { return GetTranslation("ShareDialogAnyoneHeader"); } }
        public I18nString ShareDialogMyCollaboratorsHeader { get { return GetTranslation("ShareDialogMyCollaboratorsHeader"); } }
        public I18nString ShareDialogWithTheLinkHeader { get { return GetTranslation("ShareDialogWithTheLinkHeader"); } }
        public I18nString Share { get { return GetTranslation("Share"); } }
        public I18nString Help { get { return GetTranslation("Help"); } }
        public I18nString ShareDialogNetworkError { get { return GetTranslation("ShareDialogNetworkError"); } }
        public I18nString ShareDialogMailSent { get { return GetTranslation("ShareDialogMailSent"); } }
        public I18nString CoeditCheckForOnlineChanges { get { return GetTranslation("CoeditCheckForOnlineChanges"); } }
        public I18nString CoeditConflictDiscardLocalChanges { get { return GetTranslation("CoeditConflictDiscardLocalChanges"); } }
        public I18nString CoeditConflictDownloadAndOpenOnlineVersion { get { return GetTranslation("CoeditConflictDownloadAndOpenOnlineVersion"); } }
        public I18nString CoeditConflictNotification { get { return GetTranslation("CoeditConflictNotification"); } }
        public I18nString CoeditConflictOpenDesktopVersion { get { return GetTranslation("CoeditConflictOpenDesktopVersion"); } }
        public I18nString CoeditConflictSaveLocalChanges { get { return GetTranslation("CoeditConflictSaveLocalChanges"); } }
        public I18nString CoeditLocalChangesDiscardedNotification { get { return GetTranslation("CoeditLocalChangesDiscardedNotification"); } }
        public I18nString CoeditLocalChangesSavedNotification { get { return GetTranslation("CoeditLocalChangesSavedNotification"); } }
        public I18nString CoeditOfflineNotification { get { return GetTranslation("CoeditOfflineNotification"); } }
        public I18nString CoeditOpenLorvinoWithoutCollaboration { get { return GetTranslation("CoeditOpenLorvinoWithoutCollaboration"); } }
        public I18nString CoeditUploadFailed { get { return GetTranslation("CoeditUploadFailed"); } }
        public I18nString CoeditUploadInProgress { get { return GetTranslation("CoeditUploadInProgress"); } }
        public I18nString ShareDialogWaitForEnablingCoedit { get { return GetTranslation("ShareDialogWaitForEnablingCoedit"); } }
        /// <summary>
        /// Key literals can be long; each is passed verbatim, so it has to match the resource entry
        /// exactly, including case. Nothing in this class checks that a key exists before wrapping
        /// it in a new LocalizedString.
        /// </summary>
        public I18nString TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModelTitle { get { return GetTranslation("TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModelTitle"); } }
        public I18nString TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModelDescriptionLine1 { get { return GetTranslation("TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModelDescriptionLine1"); } }
        public I18nString ExportToPortable { get { return GetTranslation("ExportToPortable"); } }
        public I18nString SyncedPrezis { get { return GetTranslation("SyncedPrezis"); } }
        public I18nString LocalPrezis { get { return GetTranslation("LocalPrezis"); } }
        public I18nString AddFolder { get { return GetTranslation("AddFolder"); } }
        public I18nString NewFolderName { get { return GetTranslation("NewFolderName"); } }
        public I18nString DeleteFolder { get { return GetTranslation("DeleteFolder"); } }
        public I18nString DeleteFolderDeleteButton { get { return GetTranslation("DeleteFolderDeleteButton"); } }
        public I18nString DeleteFolderTextLine1 { get { return GetTranslation("DeleteFolderTextLine1"); } }
        /// <summary>
        /// DeleteFolderTextLine2 and DeleteFolderTitle each take one argument, while
        /// DeleteFolderTextLine1 above takes none. DeleteFolderText further down is yet another key
        /// with one argument.
        /// </summary>
        public I18nString DeleteFolderTextLine2(object arg0) { return GetTranslation("DeleteFolderTextLine2", arg0); }
        public I18nString DeleteFolderTitle(object arg0) { return GetTranslation("DeleteFolderTitle", arg0); }
        public I18nString RenameFolder { get { return GetTranslation("RenameFolder"); } }
        public I18nString AddLorvinoToFolderTitle { get { return GetTranslation("AddLorvinoToFolderTitle"); } }
        public I18nString AddToFolderAddButton { get { return GetTranslation("AddToFolderAddButton"); } }
        public I18nString AddLorvinoToFolder { get { return GetTranslation("AddLorvinoToFolder"); } }
        public I18nString FeedbackEnd { get { return GetTranslation("FeedbackEnd"); } }
        public I18nString FeedbackOfflineDescription { get { return GetTranslation("FeedbackOfflineDescription"); } }
        public I18nString FeedbackOfflineTitle { get { return GetTranslation("FeedbackOfflineTitle"); } }
        public I18nString FeedbackOnlineTitle { get { return GetTranslation("FeedbackOnlineTitle"); } }
        public I18nString Send { get { return GetTranslation("Send"); } }
        public I18nString ExportPresentationDescription { get { return GetTranslation("ExportPresentationDescription"); } }
        public I18nString ExportPresentationMac { get { return GetTranslation("ExportPresentationMac"); } }
        /// <summary>
        /// ExportPresentationTitle carries one value as arguments[0]. Its description, save-button
        /// and platform keys around it are plain properties.
        /// </summary>
        public I18nString ExportPresentationTitle(object arg0) { return GetTranslation("ExportPresentationTitle", arg0); }
        public I18nString ExportPresentationWindows { get { return GetTranslation("ExportPresentationWindows"); } }
        public I18nString ExportPresentationSaveButton { get { return GetTranslation("ExportPresentationSaveButton"); } }
        public I18nString ExportPresentationFolderSelectionDescription { get { return GetTranslation("ExportPresentationFolderSelectionDescription"); } }
        public I18nString NewLocalLorvino { get { return GetTranslation("NewLocalLorvino"); } }
        public I18nString NewLorvinoInFolderPostfix { get { return GetTranslation("NewLorvinoInFolderPostfix"); } }
        public I18nString NewLorvinoInFolder { get { return GetTranslation("NewLorvinoInFolder"); } }
        public I18nString MoveToLocal { get { return GetTranslation("MoveToLocal"); } }
        public I18nString MoveToSynced { get { return GetTranslation("MoveToSynced"); } }
        public I18nString FilterStringPdfFiles { get { return GetTranslation("FilterStringPdfFiles"); } }
        public I18nString ShareDialogPresentToRemoteAudience { get { return GetTranslation("ShareDialogPresentToRemoteAudience"); } }
        public I18nString ShareDialogStartNow { get { return GetTranslation("ShareDialogStartNow"); } }
        public I18nString PresentDialogDescription { get { return GetTranslation("PresentDialogDescription"); } }
        public I18nString PresentDialogStartRemotePresentation { get { return GetTranslation("PresentDialogStartRemotePresentation"); } }
        public I18nString PresentDialogLorvinoLinkError { get { return GetTranslation("PresentDialogLorvinoLinkError"); } }
        public I18nString JoinPresentationButton { get { return GetTranslation("JoinPresentationButton"); } }
        /// <summary>
        /// PresentationInProgress takes one value and PresentationInProgressAnonymous takes none.
        /// They are separate keys, so the caller picks whichever fits the data it has.
        /// </summary>
        public I18nString PresentationInProgress(object arg0) { return GetTranslation("PresentationInProgress", arg0); }
        public I18nString PresentationInProgressAnonymous { get { return GetTranslation("PresentationInProgressAnonymous"); } }
        public I18nString SubscriptionAndAccountTitle { get { return GetTranslation("SubscriptionAndAccountTitle"); } }
        public I18nString AboutTitle { get { return GetTranslation("AboutTitle"); } }
        public I18nString HelpAndSupportTitle { get { return GetTranslation("HelpAndSupportTitle"); } }
        public I18nString LanguagesTitle { get { return GetTranslation("LanguagesTitle"); } }
        public I18nString AccountEmail { get { return GetTranslation("AccountEmail"); } }
        public I18nString LicenseType { get { return GetTranslation("LicenseType"); } }
        public I18nString ValidUntil { get { return GetTranslation("ValidUntil"); } }
        public I18nString ViewAccountAndEmailSettings { get { return GetTranslation("ViewAccountAndEmailSettings"); } }
        /// <summary>
        /// The plain LicenseType and ValidUntil properties above carry no argument, while these
        /// Format variants each take one. They are distinct keys, not overloads of the same
        /// resource.
        /// </summary>
        public I18nString LicenseTypeFormat(object arg0) { return GetTranslation("LicenseTypeFormat", arg0); }
        public I18nString ValidUntilFormat(object arg0) { return GetTranslation("ValidUntilFormat", arg0); }
        /// <summary>
        /// Two values, sent as [arg0, arg1] in that order. As with every multi-argument member
        /// here, nothing names the slots, so their meaning rests on position alone.
        /// </summary>
        public I18nString LorvinoAppNameWithVersionFormat(object arg0, object arg1) { return GetTranslation("LorvinoAppNameWithVersionFormat", arg0, arg1); }
        public I18nString KnowledgeBaseForLorvinoForWindows(object arg0) { return GetTranslation("KnowledgeBaseForLorvinoForWindows", arg0); }
        public I18nString LearnCenterForLorvino(object arg0) { return GetTranslation("LearnCenterForLorvino", arg0); }
        public I18nString ContactSupport { get { return GetTranslation("ContactSupport"); } }
        /// <summary>
        /// One argument, forwarded unchanged as arguments[0].
        /// </summary>
        public I18nString CopyrightNotice(object arg0) { return GetTranslation("CopyrightNotice", arg0); }
        public I18nString UpdateAvailableText { get { return GetTranslation("UpdateAvailableText"); } }
        public I18nString ShowJoinRemotePresentation { get { return GetTranslation("ShowJoinRemotePresentation"); } }
        public I18nString ShowLogin { get { return GetTranslation("ShowLogin"); } }
        public I18nString JoinRemotePresentationDescription { get { return GetTranslation("JoinRemotePresentationDescription"); } }
        public I18nString CannotConnectErrorMessage { get { return GetTranslation("CannotConnectErrorMessage"); } }
        public I18nString RemotePresentationLinkSeemsToBeInvalid { get { return GetTranslation("RemotePresentationLinkSeemsToBeInvalid"); } }
        public I18nString SidebarJoinPresentation { get { return GetTranslation("SidebarJoinPresentation"); } }
        public I18nString SettingsUploadBlockedWarning { get { return GetTranslation("SettingsUploadBlockedWarning"); } }
        public I18nString ViewSyncedPrezis { get { return GetTranslation("ViewSyncedPrezis"); } }
        public I18nString CheckingForUpdateUpdateProcessState { get { return GetTranslation("CheckingForUpdateUpdateProcessState"); } }
        public I18nString CloseButton { get { return GetTranslation("CloseButton"); } }
        /// <summary>
        /// Three arguments travel in order as arguments[0], [1] and [2], so Description(x, y, z)
        /// sends [x, y, z]. The key is the bare word Description, unlike the prefixed description
        /// keys elsewhere in the class.
        /// </summary>
        public I18nString Description(object arg0, object arg1, object arg2) { return GetTranslation("Description", arg0, arg1, arg2); }
        public I18nString DialogTitle { get { return GetTranslation("DialogTitle"); } }
        public I18nString DownloadingUpdateUpdateProcessState { get { return GetTranslation("DownloadingUpdateUpdateProcessState"); } }
        public I18nString FailedUpdateProcessState { get { return GetTranslation("FailedUpdateProcessState"); } }
        /// <summary>
        /// MainText takes one value, while DialogTitle and the update-state keys around it take
        /// none.
        /// </summary>
        public I18nString MainText(object arg0) { return GetTranslation("MainText", arg0); }
        public I18nString NoUpdateFoundUpdateProcessState { get { return GetTranslation("NoUpdateFoundUpdateProcessState"); } }
        public I18nString OkButton { get { return GetTranslation("OkButton"); } }
        public I18nString RemindMeLater { get { return GetTranslation("RemindMeLater"); } }
        public I18nString UpdateAndInstall { get { return GetTranslation("UpdateAndInstall"); } }
        public I18nString SilentUpdateSettingsText { get { return GetTranslation("SilentUpdateSettingsText"); } }
        public I18nString UpdatingApp { get { return GetTranslation("UpdatingApp"); } }
        public I18nString ApplyingReleasesFailed { get { return GetTranslation("ApplyingReleasesFailed"); } }
        public I18nString CheckingForUpdateFailed { get { return GetTranslation("CheckingForUpdateFailed"); } }
        public I18nString DownloadingUpdatesFailed { get { return GetTranslation("DownloadingUpdatesFailed"); } }
        public I18nString Loading { get { return GetTranslation("Loading"); } }
        public I18nString LicenseExpirationFirstLineMigrationNeeded { get { return GetTranslation("LicenseExpirationFirstLineMigrationNeeded"); } }
        public I18nString LicenseExpirationSecondLineMigrationNeeded { get { return GetTranslation("LicenseExpirationSecondLineMigrationNeeded"); } }
        /// <summary>
        /// Two values sent in order as [arg0, arg1]. The first and second lines for the same case,
        /// just above, are plain properties.
        /// </summary>
        public I18nString LicenseExpirationTitleMigrationNeeded(object arg0, object arg1) { return GetTranslation("LicenseExpirationTitleMigrationNeeded", arg0, arg1); }
        public I18nString ControlKeyText { get { return GetTranslation("ControlKeyText"); } }
        public I18nString CoeditEditorSidebarOfflineTitle { get { return GetTranslation("CoeditEditorSidebarOfflineTitle"); } }
        public I18nString CoeditEditorSidebarOfflineSubtitle { get { return GetTranslation("CoeditEditorSidebarOfflineSubtitle"); } }
        public I18nString CoeditEditorSidebarOfflineMessage1 { get { return GetTranslation("CoeditEditorSidebarOfflineMessage1"); } }
        public I18nString CoeditEditorSidebarOfflineMessage2 { get { return GetTranslation("CoeditEditorSidebarOfflineMessage2"); } }
        public I18nString CoeditEditorSidebarOfflineSaveACopyButtonTitle { get { return GetTranslation("CoeditEditorSidebarOfflineSaveACopyButtonTitle"); } }
        public I18nString CoeditEditorSidebarOfflineSaveACopyButtonSubtitle { get { return GetTranslation("CoeditEditorSidebarOfflineSaveACopyButtonSubtitle"); } }
        public I18nString CoeditEditorSidebarOfflineContinueButtonTitle { get { return GetTranslation("CoeditEditorSidebarOfflineContinueButtonTitle"); } }
        public I18nString CoeditEditorSidebarConflictTitle { get { return GetTranslation("CoeditEditorSidebarConflictTitle"); } }
        public I18nString CoeditEditorSidebarConflictMessage1 { get { return GetTranslation("CoeditEditorSidebarConflictMessage1"); } }
        public I18nString CoeditEditorSidebarConflictKeepMyVersionButtonTitle { get { return GetTranslation("CoeditEditorSidebarConflictKeepMyVersionButtonTitle"); } }
        public I18nString CoeditEditorSidebarConflictKeepMyVersionButtonSubtitle { get { return GetTranslation("CoeditEditorSidebarConflictKeepMyVersionButtonSubtitle"); } }
        public I18nString CoeditEditorSidebarConflictMessage2 { get { return GetTranslation("CoeditEditorSidebarConflictMessage2"); } }
        public I18nString CoeditEditorSidebarConflictDiscardButtonTitle { get { return GetTranslation("CoeditEditorSidebarConflictDiscardButtonTitle"); } }
        public I18nString CoeditEditorSidebarConflictDiscardButtonSubtitle { get { return GetTranslation("CoeditEditorSidebarConflictDiscardButtonSubtitle"); } }
        public I18nString CoeditEditorSidebarConflictMessage3 { get { return GetTranslation("CoeditEditorSidebarConflictMessage3"); } }
        public I18nString SidebarFeedback { get { return GetTranslation("SidebarFeedback"); } }
        public I18nString MigrationDiskFullDescription { get { return GetTranslation("MigrationDiskFullDescription"); } }
        public I18nString MigrationDiskFullTitle { get { return GetTranslation("MigrationDiskFullTitle"); } }
        /// <summary>
        /// Two arguments, forwarded as [arg0, arg1]. The disk-full title and description beside it
        /// take none.
        /// </summary>
        public I18nString MigrationInProgress(object arg0, object arg1) { return GetTranslation("MigrationInProgress", arg0, arg1); }
        public I18nString ShareInvitedUserIsNotLorvinoUserError { get { return GetTranslation("ShareInvitedUserIsNotLorvinoUserError"); } }
        public I18nString UploadingLorvinoContent { get { return GetTranslation("UploadingLorvinoContent"); } }
        public I18nString ImportLorvinoFailedDialogImportAnywayButton { get { return GetTranslation("ImportLorvinoFailedDialogImportAnywayButton"); } }
        public I18nString PezImportAssetNotFoundInRepoErrorMessage { get { return GetTranslation("PezImportAssetNotFoundInRepoErrorMessage"); } }
        public I18nString PezImportAssetNotFoundInRepoErrorTitle { get { return GetTranslation("PezImportAssetNotFoundInRepoErrorTitle"); } }
        public I18nString PitchKnowledgeBaseFor { get { return GetTranslation("PitchKnowledgeBaseFor"); } }
        public I18nString PitchLearnCenterForLorvino { get { return GetTranslation("PitchLearnCenterForLorvino"); } }
        /// <summary>
        /// Forwards two values in parameter order, matching the shape of the other
        /// license-expiration titles that take two arguments.
        /// </summary>
        public I18nString PitchLicenseExpirationTitle(object arg0, object arg1) { return GetTranslation("PitchLicenseExpirationTitle", arg0, arg1); }
        public I18nString LorvinoUploadFailDialogTextLine1 { get { return GetTranslation("LorvinoUploadFailDialogTextLine1"); } }
        public I18nString LorvinoUploadFailDialogTextLine2 { get { return GetTranslation("LorvinoUploadFailDialogTextLine2"); } }
        public I18nString LorvinoUploadFailDialogTitle { get { return GetTranslation("LorvinoUploadFailDialogTitle"); } }
        /// <summary>
        /// BusinessLicenseRequired takes one argument, while CoreLicenseRequired below takes none.
        /// The two keys differ in shape as well as text.
        /// </summary>
        public I18nString BusinessLicenseRequired(object arg0) { return GetTranslation("BusinessLicenseRequired", arg0); }
        public I18nString CoreLicenseRequired { get { return GetTranslation("CoreLicenseRequired"); } }
        public I18nString EditLorvinoButton { get { return GetTranslation("EditLorvinoButton"); } }
        public I18nString PresentLorvinoButton { get { return GetTranslation("PresentLorvinoButton"); } }
        public I18nString No { get { return GetTranslation("No"); } }
        public I18nString TemplateDialogDescriptionOnNewTemplatesAvailable { get { return GetTranslation("TemplateDialogDescriptionOnNewTemplatesAvailable"); } }
        public I18nString TemplateDialogDescriptionOnError { get { return GetTranslation("TemplateDialogDescriptionOnError"); } }
        public I18nString TemplateDialogDescriptionOnProgress { get { return GetTranslation("TemplateDialogDescriptionOnProgress"); } }
        public I18nString TemplateDialogTitleOnNewTemplatesAvailable { get { return GetTranslation("TemplateDialogTitleOnNewTemplatesAvailable"); } }
        public I18nString TemplateDialogTitleOnError { get { return GetTranslation("TemplateDialogTitleOnError"); } }
        public I18nString TemplateDialogTitleOnProgress { get { return GetTranslation("TemplateDialogTitleOnProgress"); } }
        public I18nString Yes { get { return GetTranslation("Yes"); } }
        public I18nString AboutMenuItem { get { return GetTranslation("AboutMenuItem"); } }
        public I18nString CheckForUpdatesMenuItem { get { return GetTranslation("CheckForUpdatesMenuItem"); } }
        public I18nString WorkShopAndTrainingMenuItem { get { return GetTranslation("WorkShopAndTrainingMenuItem"); } }
        public I18nString EditMenu { get { return GetTranslation("EditMenu"); } }
        public I18nString ExitMenuItem { get { return GetTranslation("ExitMenuItem"); } }
        public I18nString FileMenu { get { return GetTranslation("FileMenu"); } }
        public I18nString HelpMenu { get { return GetTranslation("HelpMenu"); } }
        public I18nString KnowledgeBaseMenuItem { get { return GetTranslation("KnowledgeBaseMenuItem"); } }
        public I18nString SupportMenuItem { get { return GetTranslation("SupportMenuItem"); } }
        public I18nString NewLorvinoMenuItem { get { return GetTranslation("NewLorvinoMenuItem"); } }
        public I18nString SearchMenuItem { get { return GetTranslation("SearchMenuItem"); } }
        public I18nString SettingsMenuItem { get { return GetTranslation("SettingsMenuItem"); } }
        public I18nString SignOutMenuItem { get { return GetTranslation("SignOutMenuItem"); } }
        public I18nString SyncPrezisMenuItem { get { return GetTranslation("SyncPrezisMenuItem"); } }
        public I18nString ToolsMenu { get { return GetTranslation("ToolsMenu"); } }
        public I18nString ViewAnalyticsMenuItem { get { return GetTranslation("ViewAnalyticsMenuItem"); } }
        public I18nString WindowMenu { get { return GetTranslation("WindowMenu"); } }
        public I18nString YourAccountMenuItem { get { return GetTranslation("YourAccountMenuItem"); } }
        public I18nString CheckForTemplateUpdates { get { return GetTranslation("CheckForTemplateUpdates"); } }
        public I18nString UpdateTemplatesNow { get { return GetTranslation("UpdateTemplatesNow"); } }
        public I18nString PitchSettingsTemplatesTitle { get { return GetTranslation("PitchSettingsTemplatesTitle"); } }
        public I18nString NoNewTemplatesAreAvailable { get { return GetTranslation("NoNewTemplatesAreAvailable"); } }
        /// <summary>
        /// A plain key like the menu labels around it. Every read of it returns a new object.
        /// </summary>
        public I18nString WindowMenuPlaceHolder { get { return GetTranslation("WindowMenuPlaceHolder"); } }
        public I18nString CreateAnalytics { get { return GetTranslation("CreateAnalytics"); } }
        public I18nString FailedToAddCollaborator(object arg0) { return GetTranslation("FailedToAddCollaborator", arg0); }
        public I18nString FiltersHeader { get { return GetTranslation("FiltersHeader"); } }
        public I18nString FoldersHeader { get { return GetTranslation("FoldersHeader"); } }
        public I18nString PitchNewLorvinoMenuItem { get { return GetTranslation("PitchNewLorvinoMenuItem"); } }
        public I18nString PitchExportDialogDescription { get { return GetTranslation("PitchExportDialogDescription"); } }
        public I18nString PitchExportDialogTitle { get { return GetTranslation("PitchExportDialogTitle"); } }
        public I18nString AddCollaboratorTitle { get { return GetTranslation("AddCollaboratorTitle"); } }
        public I18nString UntitledLorvinoText { get { return GetTranslation("UntitledLorvinoText"); } }
        public I18nString CollaboratorsTitle { get { return GetTranslation("CollaboratorsTitle"); } }
        public I18nString LorvinoDashboardMenuText { get { return GetTranslation("LorvinoDashboardMenuText"); } }
        public I18nString AddCollaboratorsMenuItem { get { return GetTranslation("AddCollaboratorsMenuItem"); } }
        public I18nString ShareViaLinkMenuItem { get { return GetTranslation("ShareViaLinkMenuItem"); } }
        public I18nString DoneButtonText { get { return GetTranslation("DoneButtonText"); } }
        public I18nString OnlyYouHaveAccess { get { return GetTranslation("OnlyYouHaveAccess"); } }
        public I18nString CreateALinkToShareLorvino { get { return GetTranslation("CreateALinkToShareLorvino"); } }
        public I18nString CreateLinkButtonText { get { return GetTranslation("CreateLinkButtonText"); } }
        public I18nString LinkSetupTitle { get { return GetTranslation("LinkSetupTitle"); } }
        public I18nString LinksTitle { get { return GetTranslation("LinksTitle"); } }
        public I18nString LorvinoNotSharedViaLink { get { return GetTranslation("LorvinoNotSharedViaLink"); } }
        public I18nString RevokeLinkButtonText { get { return GetTranslation("RevokeLinkButtonText"); } }
        public I18nString ShareViaLinkTitle { get { return GetTranslation("ShareViaLinkTitle"); } }
        public I18nString NewLink { get { return GetTranslation("NewLink"); } }
        /// <summary>
        /// AtSpecificDate takes two values, while TodayAt, YesterdayAt and GeneratedAt take one.
        /// Choosing among them by date is done by the caller; each simply sends its values in
        /// order.
        /// </summary>
        public I18nString AtSpecificDate(object arg0, object arg1) { return GetTranslation("AtSpecificDate", arg0, arg1); }
        public I18nString Copy { get { return GetTranslation("Copy"); } }
        public I18nString GeneratedAt(object arg0) { return GetTranslation("GeneratedAt", arg0); }
        public I18nString GenerateLink { get { return GetTranslation("GenerateLink"); } }
        public I18nString GeneratingLink { get { return GetTranslation("GeneratingLink"); } }
        public I18nString TodayAt(object arg0) { return GetTranslation("TodayAt", arg0); }
        public I18nString TrackThisLink { get { return GetTranslation("TrackThisLink"); } }
        public I18nString YesterdayAt(object arg0) { return GetTranslation("YesterdayAt", arg0); }
        public I18nString NameYourLink { get { return GetTranslation("NameYourLink"); } }
        public I18nString ViewOnLorvinoAnalytics { get { return GetTranslation("ViewOnLorvinoAnalytics"); } }
        public I18nString FailedToDownloadLinks { get { return GetTranslation("FailedToDownloadLinks"); } }
        public I18nString FailedToRevokeLink { get { return GetTranslation("FailedToRevokeLink"); } }
        public I18nString FailedToSaveLinks { get { return GetTranslation("FailedToSaveLinks"); } }
        public I18nString FailedToGenerateLink { get { return GetTranslation("FailedToGenerateLink"); } }
        public I18nString PitchLorvinoCardSyncToolTipUpload { get { return GetTranslation("PitchLorvinoCardSyncToolTipUpload"); } }
        public I18nString PitchLorvinoCardUploadFailed { get { return GetTranslation("PitchLorvinoCardUploadFailed"); } }
        public I18nString ConfirmRevokeLink { get { return GetTranslation("ConfirmRevokeLink"); } }
        public I18nString ConfirmRevokeLinkWithAnalytics { get { return GetTranslation("ConfirmRevokeLinkWithAnalytics"); } }
        public I18nString DeleteBothButtonText { get { return GetTranslation("DeleteBothButtonText"); } }
        public I18nString DeleteLinkAndKeepDataButtonText { get { return GetTranslation("DeleteLinkAndKeepDataButtonText"); } }
        public I18nString DeleteLinkButtonText { get { return GetTranslation("DeleteLinkButtonText"); } }
        public I18nString PitchConflictDialogDescription { get { return GetTranslation("PitchConflictDialogDescription"); } }
        public I18nString PitchConflictDialogDiscardChanges { get { return GetTranslation("PitchConflictDialogDiscardChanges"); } }
        public I18nString PitchConflictDialogMakeACopy { get { return GetTranslation("PitchConflictDialogMakeACopy"); } }
        public I18nString PitchConflictDialogTitle { get { return GetTranslation("PitchConflictDialogTitle"); } }
        public I18nString PitchConflictDialogMakeACopyFailure { get { return GetTranslation("PitchConflictDialogMakeACopyFailure"); } }
        public I18nString PitchEditorSessionReloadFailedDescription { get { return GetTranslation("PitchEditorSessionReloadFailedDescription"); } }
        public I18nString PitchEditorSessionReloadFailedTitle { get { return GetTranslation("PitchEditorSessionReloadFailedTitle"); } }
        public I18nString PitchSaveFailedBeforeReloadDescription { get { return GetTranslation("PitchSaveFailedBeforeReloadDescription"); } }
        public I18nString SaveFailedTitle { get { return GetTranslation("SaveFailedTitle"); } }
        public I18nString Syncing { get { return GetTranslation("Syncing"); } }
        public I18nString DeleteLinkDialogTitle { get { return GetTranslation("DeleteLinkDialogTitle"); } }
        public I18nString GroupAdminContact { get { return GetTranslation("GroupAdminContact"); } }
        public I18nString UserContact { get { return GetTranslation("UserContact"); } }
        /// <summary>
        /// ActivateButtonText takes one argument, while ActivateTeamButtonText takes none. The same
        /// split appears in the GetNow pair below, where the SUL form takes a value and the MUL
        /// form does not.
        /// </summary>
        public I18nString ActivateButtonText(object arg0) { return GetTranslation("ActivateButtonText", arg0); }
        public I18nString ActivateTeamButtonText { get { return GetTranslation("ActivateTeamButtonText"); } }
        public I18nString GetNowButtonTextForTrialSUL(object arg0) { return GetTranslation("GetNowButtonTextForTrialSUL", arg0); }
        public I18nString GetNowButtonTextForTrialMUL { get { return GetTranslation("GetNowButtonTextForTrialMUL"); } }
        public I18nString TrialExpiredTitle { get { return GetTranslation("TrialExpiredTitle"); } }
        public I18nString TrialExpiredTitleMUL { get { return GetTranslation("TrialExpiredTitleMUL"); } }
        /// <summary>
        /// Six trial-expiry keys follow: a few-days form, a one-day form and an under-one-day form,
        /// each with a MUL twin. Only the two few-days forms take an argument, so
        /// TrialExpireSoonFewDays(3) sends [3] and the others send an empty array.
        /// </summary>
        public I18nString TrialExpireSoonFewDays(object arg0) { return GetTranslation("TrialExpireSoonFewDays", arg0); }
        public I18nString TrialExpireSoonLessThanOneDay { get { return GetTranslation("TrialExpireSoonLessThanOneDay"); } }
        public I18nString TrialExpireSoonOneDay { get { return GetTranslation("TrialExpireSoonOneDay"); } }
        public I18nString TrialExpireSoonFewDaysMUL(object arg0) { return GetTranslation("TrialExpireSoonFewDaysMUL", arg0); }
        public I18nString TrialExpireSoonLessThanOneDayMUL { get { return GetTranslation("TrialExpireSoonLessThanOneDayMUL"); } }
        public I18nString TrialExpireSoonOneDayMUL { get { return GetTranslation("TrialExpireSoonOneDayMUL"); } }
        /// <summary>
        /// The parameters are declared as arg1 then arg0 and forwarded in that same order. The
        /// first value the caller passes, named arg1 here, therefore becomes arguments[0], and
        /// ProLicenseExpireSoonFewDays(a, b) sends [a, b]. A named-argument call such as arg0: x
        /// puts x into arguments[1].
        /// </summary>
        public I18nString ProLicenseExpireSoonFewDays(object arg1, object arg0) { return GetTranslation("ProLicenseExpireSoonFewDays", arg1, arg0); }
        /// <summary>
        /// Unlike the trial forms, the one-day and under-one-day license keys here take one
        /// argument each. Of their MUL twins, only the few-days form takes a value; the other two
        /// are properties.
        /// </summary>
        public I18nString ProLicenseExpireSoonLessThanOneDay(object arg0) { return GetTranslation("ProLicenseExpireSoonLessThanOneDay", arg0); }
        public I18nString ProLicenseExpireSoonOneDay(object arg0) { return GetTranslation("ProLicenseExpireSoonOneDay", arg0); }
        public I18nString ProLicenseExpireSoonFewDaysMUL(object arg0) { return GetTranslation("ProLicenseExpireSoonFewDaysMUL", arg0); }
        public I18nString ProLicenseExpireSoonLessThanOneDayMUL { get { return GetTranslation("ProLicenseExpireSoonLessThanOneDayMUL"); } }
        public I18nString ProLicenseExpireSoonOneDayMUL { get { return GetTranslation("ProLicenseExpireSoonOneDayMUL"); } }
        public I18nString ViewerIdentificationRequired { get { return GetTranslation("ViewerIdentificationRequired"); } }
        public I18nString PreviewThisLink { get { return GetTranslation("PreviewThisLink"); } }
        public I18nString PitchCommenter { get { return GetTranslation("PitchCommenter"); } }
        public I18nString PitchEditor { get { return GetTranslation("PitchEditor"); } }
        public I18nString PitchViewer { get { return GetTranslation("PitchViewer"); } }
        public I18nString RemoveButton { get { return GetTranslation("RemoveButton"); } }
        public I18nString RemoveCurrentUserCollaboratorsMessage { get { return GetTranslation("RemoveCurrentUserCollaboratorsMessage"); } }
        public I18nString RemoveCurrentUserCollaboratorsInEditorSecondLine { get { return GetTranslation("RemoveCurrentUserCollaboratorsInEditorSecondLine"); } }
        public I18nString OnBoardingBubbleGetStarted { get { return GetTranslation("OnBoardingBubbleGetStarted"); } }
        public I18nString AddCommentButton { get { return GetTranslation("AddCommentButton"); } }
        public I18nString OnBoardingBubbleLink { get { return GetTranslation("OnBoardingBubbleLink"); } }
        /// <summary>
        /// One argument, forwarded as arguments[0]. The other onboarding bubble keys nearby take
        /// none.
        /// </summary>
        public I18nString OnBoardingBubbleWelcome(object arg0) { return GetTranslation("OnBoardingBubbleWelcome", arg0); }
        public I18nString TermsOfUseDialogTitle { get { return GetTranslation("TermsOfUseDialogTitle"); } }
        public I18nString TermsOfUseDialogDescription { get { return GetTranslation("TermsOfUseDialogDescription"); } }
        public I18nString TermsOfUseDialogWhatsNew { get { return GetTranslation("TermsOfUseDialogWhatsNew"); } }
        public I18nString TermsOfUse { get { return GetTranslation("TermsOfUse"); } }
        public I18nString FilterStringAllSupportedVideoFiles { get { return GetTranslation("FilterStringAllSupportedVideoFiles"); } }
        public I18nString RemoveCurrentUserCollaboratorsInEditorFirstLine { get { return GetTranslation("RemoveCurrentUserCollaboratorsInEditorFirstLine"); } }
        public I18nString CreateLinkButton { get { return GetTranslation("CreateLinkButton"); } }
        public I18nString EnterLinkNameLabel { get { return GetTranslation("EnterLinkNameLabel"); } }
        public I18nString EnterLinkNamePlaceHolder { get { return GetTranslation("EnterLinkNamePlaceHolder"); } }
        public I18nString LinkDetailsTitle { get { return GetTranslation("LinkDetailsTitle"); } }
        public I18nString SaveChangesButton { get { return GetTranslation("SaveChangesButton"); } }
        public I18nString ExportPresentationExportAnyway { get { return GetTranslation("ExportPresentationExportAnyway"); } }
        public I18nString ExportPresentationWarning { get { return GetTranslation("ExportPresentationWarning"); } }
        public I18nString EmailUsedInsteadOfName { get { return GetTranslation("EmailUsedInsteadOfName"); } }
        public I18nString ShareViaLinkEdit { get { return GetTranslation("ShareViaLinkEdit"); } }
        public I18nString ShareViaLinkPreview { get { return GetTranslation("ShareViaLinkPreview"); } }
        public I18nString PrivacySettingMenuItem { get { return GetTranslation("PrivacySettingMenuItem"); } }
        public I18nString Discoverable { get { return GetTranslation("Discoverable"); } }
        public I18nString PrivacySettingsPrivacyTitle { get { return GetTranslation("PrivacySettingsPrivacyTitle"); } }
        public I18nString PrivacySettingsPrivateDescription { get { return GetTranslation("PrivacySettingsPrivateDescription"); } }
        public I18nString PrivacySettingsPrivateTitle { get { return GetTranslation("PrivacySettingsPrivateTitle"); } }
        public I18nString PrivacySettingsPublicDescription { get { return GetTranslation("PrivacySettingsPublicDescription"); } }
        public I18nString PrivacySettingsPublicTitle { get { return GetTranslation("PrivacySettingsPublicTitle"); } }
        public I18nString FailedToLoadVisible { get { return GetTranslation("FailedToLoadVisible"); } }
        public I18nString FailedToModifyVisible { get { return GetTranslation("FailedToModifyVisible"); } }
        /// <summary>
        /// One value goes into arguments[0].
        /// </summary>
        public I18nString LorvinoCardEditedLabel(object arg0) { return GetTranslation("LorvinoCardEditedLabel", arg0); }
        public I18nString DiscoverableLorvinoTooltip { get { return GetTranslation("DiscoverableLorvinoTooltip"); } }
        public I18nString DiscoverableLorvinoTooltipNotOwned { get { return GetTranslation("DiscoverableLorvinoTooltipNotOwned"); } }
        public I18nString LicenseExpiredSULContinueOnlineForFreeButtonText { get { return GetTranslation("LicenseExpiredSULContinueOnlineForFreeButtonText"); } }
        public I18nString LicenseExpiredSULMessageFirstLine { get { return GetTranslation("LicenseExpiredSULMessageFirstLine"); } }
        public I18nString LicenseExpiredSULTitle { get { return GetTranslation("LicenseExpiredSULTitle"); } }
        public I18nString LicenseExpiredSULUpgradeButtonText { get { return GetTranslation("LicenseExpiredSULUpgradeButtonText"); } }
        public I18nString LicenseExpiredUpgradeRibbonButtonText { get { return GetTranslation("LicenseExpiredUpgradeRibbonButtonText"); } }
        public I18nString LicenseExpiredSULMessageSecondLine { get { return GetTranslation("LicenseExpiredSULMessageSecondLine"); } }
        public I18nString LicenseExpiredMULAdminMessageFirstLine { get { return GetTranslation("LicenseExpiredMULAdminMessageFirstLine"); } }
        /// <summary>
        /// The admin and non-admin second lines both take one value, while their first lines, the
        /// third line and the title are plain properties. Each line is a separate lookup.
        /// </summary>
        public I18nString LicenseExpiredMULAdminMessageSecondLine(object arg0) { return GetTranslation("LicenseExpiredMULAdminMessageSecondLine", arg0); }
        public I18nString LicenseExpiredMULMessageFirstLine { get { return GetTranslation("LicenseExpiredMULMessageFirstLine"); } }
        public I18nString LicenseExpiredMULMessageSecondLine(object arg0) { return GetTranslation("LicenseExpiredMULMessageSecondLine", arg0); }
        public I18nString LicenseExpiredMULMessageThirdLine { get { return GetTranslation("LicenseExpiredMULMessageThirdLine"); } }
        public I18nString LicenseExpiredMULTitle { get { return GetTranslation("LicenseExpiredMULTitle"); } }
        public I18nString LicenseExpiredMULUpgradeButtonText { get { return GetTranslation("LicenseExpiredMULUpgradeButtonText"); } }
        public I18nString LicenseExpiredOnlineStateMessage { get { return GetTranslation("LicenseExpiredOnlineStateMessage"); } }
        public I18nString LicenseExpiredOnlineStateTitle { get { return GetTranslation("LicenseExpiredOnlineStateTitle"); } }
        public I18nString LicenseExpiredUpgradeStateButtonText { get { return GetTranslation("LicenseExpiredUpgradeStateButtonText"); } }
        public I18nString LicenseExpiredUpgradeStateMessage { get { return GetTranslation("LicenseExpiredUpgradeStateMessage"); } }
        public I18nString LicenseExpiredUpgradeStateTitle { get { return GetTranslation("LicenseExpiredUpgradeStateTitle"); } }
        public I18nString LicenseExpiredCheckLicenseButtonText { get { return GetTranslation("LicenseExpiredCheckLicenseButtonText"); } }
        public I18nString ForceLoggedOutMessage { get { return GetTranslation("ForceLoggedOutMessage"); } }
        public I18nString PitchCheckingForUpdates { get { return GetTranslation("PitchCheckingForUpdates"); } }
        public I18nString PitchCheckingForUpdatesFailed { get { return GetTranslation("PitchCheckingForUpdatesFailed"); } }
        public I18nString PitchDownloadingUpdates { get { return GetTranslation("PitchDownloadingUpdates"); } }
        /// <summary>
        /// Two values in order as [arg0, arg1]. The plain PitchDownloadingUpdates key above has no
        /// slots.
        /// </summary>
        public I18nString PitchDownloadingUpdatesDescription(object arg0, object arg1) { return GetTranslation("PitchDownloadingUpdatesDescription", arg0, arg1); }
        public I18nString PitchUpdaterApplyingReleasesFailed { get { return GetTranslation("PitchUpdaterApplyingReleasesFailed"); } }
        public I18nString PitchUpdaterDownloadingUpdatesFailed { get { return GetTranslation("PitchUpdaterDownloadingUpdatesFailed"); } }
        public I18nString PitchUpdaterInstallingUpdates { get { return GetTranslation("PitchUpdaterInstallingUpdates"); } }
        public I18nString PitchUpdaterRunInBackground { get { return GetTranslation("PitchUpdaterRunInBackground"); } }
        public I18nString PitchUpdaterContinueUpdate { get { return GetTranslation("PitchUpdaterContinueUpdate"); } }
        public I18nString PitchUpdaterDoItLaterButton { get { return GetTranslation("PitchUpdaterDoItLaterButton"); } }
        public I18nString PitchUpdaterDownloadAndInstallUpdateButton { get { return GetTranslation("PitchUpdaterDownloadAndInstallUpdateButton"); } }
        /// <summary>
        /// The updater keys below mix shapes. The new-version, ready and now-up-to-date titles take
        /// one value, the up-to-date description and in-progress description take two, and the
        /// release-notes description takes three. The remaining updater keys take none.
        /// </summary>
        public I18nString PitchUpdaterNewAppVersionIsAvailableTitle(object arg0) { return GetTranslation("PitchUpdaterNewAppVersionIsAvailableTitle", arg0); }
        public I18nString PitchUpdaterRelaunchItNowButton { get { return GetTranslation("PitchUpdaterRelaunchItNowButton"); } }
        /// <summary>
        /// Three values sent in order as [arg0, arg1, arg2]. Its on-startup counterpart below is a
        /// property with no slots.
        /// </summary>
        public I18nString PitchUpdaterShowReleaseNotesDescription(object arg0, object arg1, object arg2) { return GetTranslation("PitchUpdaterShowReleaseNotesDescription", arg0, arg1, arg2); }
        public I18nString PitchUpdaterShowReleaseNotesOnStartupDescription { get { return GetTranslation("PitchUpdaterShowReleaseNotesOnStartupDescription"); } }
        public I18nString PitchUpdaterStopUpdateButton { get { return GetTranslation("PitchUpdaterStopUpdateButton"); } }
        public I18nString PitchUpdaterUpdateIsInProgress { get { return GetTranslation("PitchUpdaterUpdateIsInProgress"); } }
        /// <summary>
        /// Two values, forwarded in parameter order as [arg0, arg1].
        /// </summary>
        public I18nString PitchUpdaterUpdateIsInProgressDescription(object arg0, object arg1) { return GetTranslation("PitchUpdaterUpdateIsInProgressDescription", arg0, arg1); }
        public I18nString PitchUpdaterUpdateIsReadyDescription { get { return GetTranslation("PitchUpdaterUpdateIsReadyDescription"); } }
        public I18nString PitchUpdaterUpdateIsReadyTitle(object arg0) { return GetTranslation("PitchUpdaterUpdateIsReadyTitle", arg0); }
        public I18nString PitchUpdaterYouAreNowUpToDateTitle(object arg0) { return GetTranslation("PitchUpdaterYouAreNowUpToDateTitle", arg0); }
        /// <summary>
        /// PitchUpdaterYouAreUpToDateDescription takes two values while
        /// PitchUpdaterYouAreUpToDateTitle just below takes none. The title with a version slot is
        /// the separate NowUpToDate key above.
        /// </summary>
        public I18nString PitchUpdaterYouAreUpToDateDescription(object arg0, object arg1) { return GetTranslation("PitchUpdaterYouAreUpToDateDescription", arg0, arg1); }
        public I18nString PitchUpdaterYouAreUpToDateTitle { get { return GetTranslation("PitchUpdaterYouAreUpToDateTitle"); } }
        public I18nString PitchUpdaterNotNowButton { get { return GetTranslation("PitchUpdaterNotNowButton"); } }
        public I18nString RestartApplication { get { return GetTranslation("RestartApplication"); } }
        /// <summary>
        /// One value, forwarded as arguments[0].
        /// </summary>
        public I18nString PitchUpdateInProgressExitUponFinishing(object arg0) { return GetTranslation("PitchUpdateInProgressExitUponFinishing", arg0); }
        public I18nString PitchCheckingForUpdatesFailedDescription { get { return GetTranslation("PitchCheckingForUpdatesFailedDescription"); } }
        public I18nString PitchUpdaterApplyingReleasesFailedDescription { get { return GetTranslation("PitchUpdaterApplyingReleasesFailedDescription"); } }
        public I18nString PitchUpdaterDownloadingUpdatesFailedDescription { get { return GetTranslation("PitchUpdaterDownloadingUpdatesFailedDescription"); } }
        public I18nString RetryButton { get { return GetTranslation("RetryButton"); } }
        /// <summary>
        /// DeleteFolderText takes one argument and is a separate key from DeleteFolderTextLine1 and
        /// DeleteFolderTextLine2 above. Editing the resource behind one of them does not change the
        /// others.
        /// </summary>
        public I18nString DeleteFolderText(object arg0) { return GetTranslation("DeleteFolderText", arg0); }
        public I18nString RemoveCurrentUserCollaborators { get { return GetTranslation("RemoveCurrentUserCollaborators"); } }
        public I18nString RemoveCurrentUserCollaboratorsInEditor { get { return GetTranslation("RemoveCurrentUserCollaboratorsInEditor"); } }
        public I18nString TrialExpiredDialogMessageSUL { get { return GetTranslation("TrialExpiredDialogMessageSUL"); } }
        /// <summary>
        /// The SUL message takes no argument, while both MUL messages, admin and non-admin, take
        /// one.
        /// </summary>
        public I18nString TrialExpiredDialogMessageMULNoAdmin(object arg0) { return GetTranslation("TrialExpiredDialogMessageMULNoAdmin", arg0); }
        public I18nString TrialExpiredDialogMessageMULAdmin(object arg0) { return GetTranslation("TrialExpiredDialogMessageMULAdmin", arg0); }
        public I18nString LicenseMismatchGetTheRightApp { get { return GetTranslation("LicenseMismatchGetTheRightApp"); } }
        /// <summary>
        /// The description carries one value, while the title and the get-the-right-app keys are
        /// plain properties.
        /// </summary>
        public I18nString LicenseMismatchOtherAppNeededDescription(object arg0) { return GetTranslation("LicenseMismatchOtherAppNeededDescription", arg0); }
        public I18nString LicenseMismatchOtherAppNeededTitle { get { return GetTranslation("LicenseMismatchOtherAppNeededTitle"); } }
        public I18nString ConfirmCancelPdfExport { get { return GetTranslation("ConfirmCancelPdfExport"); } }
        public I18nString PresenterViewButton { get { return GetTranslation("PresenterViewButton"); } }
        public I18nString ConfirmCancelPdfExportTitle { get { return GetTranslation("ConfirmCancelPdfExportTitle"); } }
        public I18nString PresenterViewTitle { get { return GetTranslation("PresenterViewTitle"); } }
        public I18nString ExportButtonText { get { return GetTranslation("ExportButtonText"); } }
        /// <summary>
        /// Two values by position only: ExportButtonTextExportingPage(2, 10) sends boxed [2, 10].
        /// Swapping them at the call site swaps the numbers in the slots, since nothing names them.
        /// </summary>
        public I18nString ExportButtonTextExportingPage(object arg0, object arg1) { return GetTranslation("ExportButtonTextExportingPage", arg0, arg1); }
        public I18nString ExportButtonTextPreparing { get { return GetTranslation("ExportButtonTextPreparing"); } }
        public I18nString ExportToPdfWindowTitle { get { return GetTranslation("ExportToPdfWindowTitle"); } }
        public I18nString FeatureComingSoon { get { return GetTranslation("FeatureComingSoon"); } }
        public I18nString ExportToPdfContextMenuItem { get { return GetTranslation("ExportToPdfContextMenuItem"); } }
        public I18nString PdfExportError { get { return GetTranslation("PdfExportError"); } }
        public I18nString PdfSaveError { get { return GetTranslation("PdfSaveError"); } }
        public I18nString EditRightsNeededForLorvino { get { return GetTranslation("EditRightsNeededForLorvino"); } }
        public I18nString Analytics { get { return GetTranslation("Analytics"); } }
        public I18nString PreviewLorvinoMenuItem { get { return GetTranslation("PreviewLorvinoMenuItem"); } }
        public I18nString StartLiveLorvinoMenuItem { get { return GetTranslation("StartLiveLorvinoMenuItem"); } }
        public I18nString ShowInExplorerButtonText { get { return GetTranslation("ShowInExplorerButtonText"); } }
        public I18nString PdfExportInProgress { get { return GetTranslation("PdfExportInProgress"); } }
        public I18nString ExportToPbiz { get { return GetTranslation("ExportToPbiz"); } }
        public I18nString PbizErrorDescription { get { return GetTranslation("PbizErrorDescription"); } }
        public I18nString PbizErrorTitle { get { return GetTranslation("PbizErrorTitle"); } }
        public I18nString PbizFileFilter { get { return GetTranslation("PbizFileFilter"); } }
        public I18nString ExportToPdfToolButton { get { return GetTranslation("ExportToPdfToolButton"); } }
        public I18nString ExportToPortableToolButton { get { return GetTranslation("ExportToPortableToolButton"); } }
        public I18nString LiveLorvinoButton { get { return GetTranslation("LiveLorvinoButton"); } }
        public I18nString PresenterViewToolButton { get { return GetTranslation("PresenterViewToolButton"); } }
        public I18nString LorvinoDetailsAnalyticsButton { get { return GetTranslation("LorvinoDetailsAnalyticsButton"); } }
        public I18nString LorvinoDetailsAnalyticsDetails { get { return GetTranslation("LorvinoDetailsAnalyticsDetails"); } }
        public I18nString LorvinoDetailsAnalyticsLabel { get { return GetTranslation("LorvinoDetailsAnalyticsLabel"); } }
        public I18nString LorvinoDetailsAnalyticsLink { get { return GetTranslation("LorvinoDetailsAnalyticsLink"); } }
        public I18nString ShareViewLinkToolButton { get { return GetTranslation("ShareViewLinkToolButton"); } }
        public I18nString SearchResults { get { return GetTranslation("SearchResults"); } }
        public I18nString LorvinoDetailsCollaboratorToolbarLoading { get { return GetTranslation("LorvinoDetailsCollaboratorToolbarLoading"); } }
        public I18nString LorvinoDetailsCollaboratorToolbarNetworkError { get { return GetTranslation("LorvinoDetailsCollaboratorToolbarNetworkError"); } }
        /// <summary>
        /// Three values in order, sent as [arg0, arg1, arg2].
        /// </summary>
        public I18nString MoreCollaboratosTooltip(object arg0, object arg1, object arg2) { return GetTranslation("MoreCollaboratosTooltip", arg0, arg1, arg2); }
        public I18nString ShareInvitedUserDoesntHaveLicenseForRole { get { return GetTranslation("ShareInvitedUserDoesntHaveLicenseForRole"); } }
        /// <summary>
        /// The Core and Pitch in-app card subtitles and no-search-result messages each take two
        /// values, the ribbon button text takes one and the card title and ribbon text take none.
        /// They are parallel keys, so the caller decides which family to read.
        /// </summary>
        public I18nString CoreInAppMessageLorvinoCardSubtitle(object arg0, object arg1) { return GetTranslation("CoreInAppMessageLorvinoCardSubtitle", arg0, arg1); }
        public I18nString InAppMessageLorvinoCardTitle { get { return GetTranslation("InAppMessageLorvinoCardTitle"); } }
        public I18nString PitchInAppMessageLorvinoCardSubtitle(object arg0, object arg1) { return GetTranslation("PitchInAppMessageLorvinoCardSubtitle", arg0, arg1); }
        public I18nString CoreInAppMessageAtNoSearchResult(object arg0, object arg1) { return GetTranslation("CoreInAppMessageAtNoSearchResult", arg0, arg1); }
        public I18nString PitchInAppMessageAtNoSearchResult(object arg0, object arg1) { return GetTranslation("PitchInAppMessageAtNoSearchResult", arg0, arg1); }
        public I18nString CoreInAppMessageRibbonButtonText(object arg0) { return GetTranslation("CoreInAppMessageRibbonButtonText", arg0); }
        public I18nString CoreInAppMessageRibbonText { get { return GetTranslation("CoreInAppMessageRibbonText"); } }
        public I18nString CannotOpenPezFile { get { return GetTranslation("CannotOpenPezFile"); } }
        public I18nString CommentingPaywallSubTitle { get { return GetTranslation("CommentingPaywallSubTitle"); } }
        public I18nString UseShareInsteadOfPezImport { get { return GetTranslation("UseShareInsteadOfPezImport"); } }
        public I18nString CommentingPaywallTitle { get { return GetTranslation("CommentingPaywallTitle"); } }
        public I18nString LiveLorvinoPaywallSubtitle { get { return GetTranslation("LiveLorvinoPaywallSubtitle"); } }
        public I18nString LiveLorvinoPaywallTitle { get { return GetTranslation("LiveLorvinoPaywallTitle"); } }
        public I18nString PptImportPaywallSubitle { get { return GetTranslation("PptImportPaywallSubitle"); } }
        public I18nString PptImportPaywallTitle { get { return GetTranslation("PptImportPaywallTitle"); } }
        public I18nString UpsellFeatures { get { return GetTranslation("UpsellFeatures"); } }
        public I18nString PaywallStartPbTeam { get { return GetTranslation("PaywallStartPbTeam"); } }
        public I18nString UpsellDialogContactSales { get { return GetTranslation("UpsellDialogContactSales"); } }
        public I18nString TemplateDialogTemplatesAvailableGetThemLater { get { return GetTranslation("TemplateDialogTemplatesAvailableGetThemLater"); } }
        public I18nString TemplateDialogTemplatesAvailableGetThemNow { get { return GetTranslation("TemplateDialogTemplatesAvailableGetThemNow"); } }
        public I18nString TemplateDialogDescriptionOnSuccess { get { return GetTranslation("TemplateDialogDescriptionOnSuccess"); } }
        public I18nString TemplateDialogTemplatesOnProgressIWillGetThemLater { get { return GetTranslation("TemplateDialogTemplatesOnProgressIWillGetThemLater"); } }
        /// <summary>
        /// Two values in order, e.g. (5, 12) sends boxed [5, 12]. The success, failure and progress
        /// titles around it are properties.
        /// </summary>
        public I18nString TemplateDialogTemplatesOnProgressNumberOfTemplatesDownloaded(object arg0, object arg1) { return GetTranslation("TemplateDialogTemplatesOnProgressNumberOfTemplatesDownloaded", arg0, arg1); }
        public I18nString TemplateDialogTitleOnSuccess { get { return GetTranslation("TemplateDialogTitleOnSuccess"); } }
        public I18nString TemplateDialogDescriptionOnFailure { get { return GetTranslation("TemplateDialogDescriptionOnFailure"); } }
        public I18nString TemplateDialogTitleOnFailure { get { return GetTranslation("TemplateDialogTitleOnFailure"); } }
        public I18nString BluetoothFeatureDialogApply { get { return GetTranslation("BluetoothFeatureDialogApply"); } }
        /// <summary>
        /// The description and title each take one value, while the apply button takes none.
        /// </summary>
        public I18nString BluetoothFeatureDialogDescription(object arg0) { return GetTranslation("BluetoothFeatureDialogDescription", arg0); }
        public I18nString BluetoothFeatureDialogTitle(object arg0) { return GetTranslation("BluetoothFeatureDialogTitle", arg0); }
        public I18nString UpdatingTemplatesStatusText { get { return GetTranslation("UpdatingTemplatesStatusText"); } }
        public I18nString AnalyticsAdvertisementInLink { get { return GetTranslation("AnalyticsAdvertisementInLink"); } }
        public I18nString AnalyticsAdvertisementUpgrade { get { return GetTranslation("AnalyticsAdvertisementUpgrade"); } }
        public I18nString AnalyticsPaywallSubtitle { get { return GetTranslation("AnalyticsPaywallSubtitle"); } }
        public I18nString AnalyticsPaywallTitle { get { return GetTranslation("AnalyticsPaywallTitle"); } }
        public I18nString AnalyticsPaywallFeatureList { get { return GetTranslation("AnalyticsPaywallFeatureList"); } }
        public I18nString AnalyticsPaywallFeautreIntro { get { return GetTranslation("AnalyticsPaywallFeautreIntro"); } }
        public I18nString UpgradeNowButton { get { return GetTranslation("UpgradeNowButton"); } }
        public I18nString LorvinoDetailsViewSelectedLinkHeader { get { return GetTranslation("LorvinoDetailsViewSelectedLinkHeader"); } }
        public I18nString UpgradeButton { get { return GetTranslation("UpgradeButton"); } }
        /// <summary>
        /// The view-time keys differ in slot count. HoursAndMinutesViewTime(h, m) and
        /// MinutesAndSecondsViewTime(m, s) send two values, HoursViewTime, MinutesViewTime and
        /// SecondsViewTime send one, and ZeroViewTime sends none. Picking one for a given duration
        /// is done by the caller.
        /// </summary>
        public I18nString HoursAndMinutesViewTime(object arg0, object arg1) { return GetTranslation("HoursAndMinutesViewTime", arg0, arg1); }
        public I18nString HoursViewTime(object arg0) { return GetTranslation("HoursViewTime", arg0); }
        public I18nString MinutesAndSecondsViewTime(object arg0, object arg1) { return GetTranslation("MinutesAndSecondsViewTime", arg0, arg1); }
        public I18nString MinutesViewTime(object arg0) { return GetTranslation("MinutesViewTime", arg0); }
        public I18nString SecondsViewTime(object arg0) { return GetTranslation("SecondsViewTime", arg0); }
        public I18nString ZeroViewTime { get { return GetTranslation("ZeroViewTime"); } }
        public I18nString AverageCompletionRate { get { return GetTranslation("AverageCompletionRate"); } }
        public I18nString BreakdownByUser { get { return GetTranslation("BreakdownByUser"); } }
        public I18nString FirstOpened { get { return GetTranslation("FirstOpened"); } }
        public I18nString LastOpened { get { return GetTranslation("LastOpened"); } }
        public I18nString NumberOfViewers { get { return GetTranslation("NumberOfViewers"); } }
        public I18nString NumberOfViews { get { return GetTranslation("NumberOfViews"); } }
        public I18nString Pages { get { return GetTranslation("Pages"); } }
        public I18nString PageViewSummary { get { return GetTranslation("PageViewSummary"); } }
        public I18nString TotalViewTimes { get { return GetTranslation("TotalViewTimes"); } }
        public I18nString TrackingStarted { get { return GetTranslation("TrackingStarted"); } }
        /// <summary>
        /// One value, forwarded as arguments[0]. The analytics labels around it take none.
        /// </summary>
        public I18nString AnonymousViewer(object arg0) { return GetTranslation("AnonymousViewer", arg0); }
        public I18nString NotOpenedYet { get { return GetTranslation("NotOpenedYet"); } }
        public I18nString AnalyticsOnAir { get { return GetTranslation("AnalyticsOnAir"); } }
        public I18nString TurnOnTracking { get { return GetTranslation("TurnOnTracking"); } }
        public I18nString CannotShowOfflineLinks { get { return GetTranslation("CannotShowOfflineLinks"); } }
        public I18nString CouldNotLoadAnalytics { get { return GetTranslation("CouldNotLoadAnalytics"); } }
        public I18nString CreateFirstLink { get { return GetTranslation("CreateFirstLink"); } }
        public I18nString DetailsViewCouldNotRemoveLink { get { return GetTranslation("DetailsViewCouldNotRemoveLink"); } }
        public I18nString LoadingLinkList { get { return GetTranslation("LoadingLinkList"); } }
        public I18nString TryAgainLoadAnalytics { get { return GetTranslation("TryAgainLoadAnalytics"); } }
        /// <summary>
        /// StoryboardCurrentPage, TimeSpentOnStoryboardStepLabel and OfflineAnalyitcsWarning each
        /// take one argument. The neighbouring link and analytics keys take none.
        /// </summary>
        public I18nString StoryboardCurrentPage(object arg0) { return GetTranslation("StoryboardCurrentPage", arg0); }
        public I18nString TimeSpentOnStoryboardStepLabel(object arg0) { return GetTranslation("TimeSpentOnStoryboardStepLabel", arg0); }
        public I18nString OfflineAnalyitcsWarning(object arg0) { return GetTranslation("OfflineAnalyitcsWarning", arg0); }
        public I18nString CannotCreateNewLinkOffline { get { return GetTranslation("CannotCreateNewLinkOffline"); } }
        public I18nString CannotCreateNewLinkOfflineEmptyList { get { return GetTranslation("CannotCreateNewLinkOfflineEmptyList"); } }
        public I18nString LinkHasNoCachedAnalyticsData { get { return GetTranslation("LinkHasNoCachedAnalyticsData"); } }
        public I18nString CouldNotLoadLinkData { get { return GetTranslation("CouldNotLoadLinkData"); } }
        public I18nString DetailViewOnboardingAnalytics { get { return GetTranslation("DetailViewOnboardingAnalytics"); } }
        public I18nString DetailViewOnboardingCreateAdditionalLink { get { return GetTranslation("DetailViewOnboardingCreateAdditionalLink"); } }
        public I18nString DetailViewOnboardingCreateFirstLink { get { return GetTranslation("DetailViewOnboardingCreateFirstLink"); } }
        public I18nString DetailViewOnboardingCreateLinkNonGettingStarted { get { return GetTranslation("DetailViewOnboardingCreateLinkNonGettingStarted"); } }
        public I18nString DetailViewOnboardingPresent { get { return GetTranslation("DetailViewOnboardingPresent"); } }
        public I18nString DetailViewOnboardingTurnOnTracking { get { return GetTranslation("DetailViewOnboardingTurnOnTracking"); } }
        public I18nString DetailViewPromotionBubbleContent { get { return GetTranslation("DetailViewPromotionBubbleContent"); } }
        public I18nString DetailViewPromotionBubbleTitle { get { return GetTranslation("DetailViewPromotionBubbleTitle"); } }
        public I18nString LoginWithGoogle { get { return GetTranslation("LoginWithGoogle"); } }
        public I18nString PasswordWatermark { get { return GetTranslation("PasswordWatermark"); } }
        public I18nString UsernameWatermark { get { return GetTranslation("UsernameWatermark"); } }
        public I18nString GoogleSsoContactSupport { get { return GetTranslation("GoogleSsoContactSupport"); } }
        public I18nString GoogleSsoEmailSentDescription { get { return GetTranslation("GoogleSsoEmailSentDescription"); } }
        public I18nString GoogleSsoEmailSentTitle { get { return GetTranslation("GoogleSsoEmailSentTitle"); } }
        public I18nString CannotLoginWithTokenWhileLoggedInDescription { get { return GetTranslation("CannotLoginWithTokenWhileLoggedInDescription"); } }
        public I18nString CannotLoginWithTokenWhileLoggedInTitle { get { return GetTranslation("CannotLoginWithTokenWhileLoggedInTitle"); } }
        public I18nString String1 { get { return GetTranslation("String1"); } }
        public I18nString GoogleSsoNotLorvinoUserDescription { get { return GetTranslation("GoogleSsoNotLorvinoUserDescription"); } }
        public I18nString GoogleSsoNotLorvinoUserSignUp { get { return GetTranslation("GoogleSsoNotLorvinoUserSignUp"); } }
        public I18nString GoogleSsoNotLorvinoUserTitle { get { return GetTranslation("GoogleSsoNotLorvinoUserTitle"); } }
        public I18nString LicenseExpirationMultiLine { get { return GetTranslation("LicenseExpirationMultiLine"); } }
        public I18nString LicenseExpirationMultiLineMigrationNeeded { get { return GetTranslation("LicenseExpirationMultiLineMigrationNeeded"); } }
        public I18nString PitchSaveTakesLongerTimeDescription { get { return GetTranslation("PitchSaveTakesLongerTimeDescription"); } }
        public I18nString PitchSaveTakesLongerTimeTitle { get { return GetTranslation("PitchSaveTakesLongerTimeTitle"); } }
        public I18nString SavingLorvinoBeforeClosingDescription { get { return GetTranslation("SavingLorvinoBeforeClosingDescription"); } }
        public I18nString LorvinoDownloadFailDialogText { get { return GetTranslation("LorvinoDownloadFailDialogText"); } }
        public I18nString DeleteLorvinoLocal { get { return GetTranslation("DeleteLorvinoLocal"); } }
        public I18nString DeleteLorvinoOffline { get { return GetTranslation("DeleteLorvinoOffline"); } }
        /// <summary>
        /// DeleteLorvinoOnline takes one argument, while DeleteLorvinoLocal and
        /// DeleteLorvinoOffline take none. All three are separate from the first-line and
        /// second-line delete keys earlier in the class.
        /// </summary>
        public I18nString DeleteLorvinoOnline(object arg0) { return GetTranslation("DeleteLorvinoOnline", arg0); }
        public I18nString CheckBrowserText { get { return GetTranslation("CheckBrowserText"); } }
        public I18nString CheckBrowserTitle { get { return GetTranslation("CheckBrowserTitle"); } }
        /// <summary>
        /// This is an ordinary key lookup with one argument, unrelated to GetTranslatedShortcut
        /// below. That method builds a ShortcutString from a Key and ModifierKeys instead of a
        /// resource key.
        /// </summary>
        public I18nString ShortcutTextWithControlKey(object arg0) { return GetTranslation("ShortcutTextWithControlKey", arg0); }
        public I18nString AllowInsertMediaWithConversionText { get { return GetTranslation("AllowInsertMediaWithConversionText"); } }
        public I18nString TemplateChooserTitle { get { return GetTranslation("TemplateChooserTitle"); } }
        public I18nString TemplateChooserBackToTemplates { get { return GetTranslation("TemplateChooserBackToTemplates"); } }
        public I18nString TemplateChooserUseTemplate { get { return GetTranslation("TemplateChooserUseTemplate"); } }
        public I18nString DirectXRequiredCaption { get { return GetTranslation("DirectXRequiredCaption"); } }
        public I18nString DirectXRequiredMessage { get { return GetTranslation("DirectXRequiredMessage"); } }
        public I18nString SystemRequirementsButton { get { return GetTranslation("SystemRequirementsButton"); } }
        public I18nString LorvinoRemoteButton { get { return GetTranslation("LorvinoRemoteButton"); } }
        public I18nString LorvinoRemoteMenuItem { get { return GetTranslation("LorvinoRemoteMenuItem"); } }
        public I18nString EmptyTemplateGroupPlaceholder { get { return GetTranslation("EmptyTemplateGroupPlaceholder"); } }
        public I18nString TemplateChooserCategoriesLabel { get { return GetTranslation("TemplateChooserCategoriesLabel"); } }
        public I18nString SkillLevelMaster { get { return GetTranslation("SkillLevelMaster"); } }
        public I18nString SkillLevelNovice { get { return GetTranslation("SkillLevelNovice"); } }
        public I18nString SkillLevelSkilled { get { return GetTranslation("SkillLevelSkilled"); } }
        public I18nString TemplateChooserAllTemplatesFilter { get { return GetTranslation("TemplateChooserAllTemplatesFilter"); } }
        public I18nString MasterDescription { get { return GetTranslation("MasterDescription"); } }
        public I18nString NoviceDescription { get { return GetTranslation("NoviceDescription"); } }
        public I18nString SkillDescriptionDialogGotIt { get { return GetTranslation("SkillDescriptionDialogGotIt"); } }
        public I18nString SkilledDescription { get { return GetTranslation("SkilledDescription"); } }
        public I18nString SkillLevelsInLorvino { get { return GetTranslation("SkillLevelsInLorvino"); } }
        public I18nString TemplateChooserFilterByColorLabel { get { return GetTranslation("TemplateChooserFilterByColorLabel"); } }
        public I18nString ClearFilterButton { get { return GetTranslation("ClearFilterButton"); } }
        public I18nString TemplateChooserFilteredByColorLabel { get { return GetTranslation("TemplateChooserFilteredByColorLabel"); } }
        /// <summary>
        /// The description takes one value and the title below takes none.
        /// </summary>
        public I18nString LorvinoHasUnknownElementDescription(object arg0) { return GetTranslation("LorvinoHasUnknownElementDescription", arg0); }
        public I18nString LorvinoHasUnknownElementTitle { get { return GetTranslation("LorvinoHasUnknownElementTitle"); } }
        public I18nString UpdateButton { get { return GetTranslation("UpdateButton"); } }
        public I18nString WebGLUnavailableDescription { get { return GetTranslation("WebGLUnavailableDescription"); } }
        public I18nString WebGLUnavailableTitle { get { return GetTranslation("WebGLUnavailableTitle"); } }
        public I18nString AddCollaboratorsMenuItemTooltip { get { return GetTranslation("AddCollaboratorsMenuItemTooltip"); } }
        public I18nString AddToFolderMenuItemTooltip { get { return GetTranslation("AddToFolderMenuItemTooltip"); } }
        public I18nString DeleteMenuItemTooltip { get { return GetTranslation("DeleteMenuItemTooltip"); } }
        public I18nString DownloadMenuItemTooltip { get { return GetTranslation("DownloadMenuItemTooltip"); } }
        public I18nString ExportPdfMenuItemTooltip { get { return GetTranslation("ExportPdfMenuItemTooltip"); } }
        public I18nString LiveLorvinoMenuItemTooltip { get { return GetTranslation("LiveLorvinoMenuItemTooltip"); } }
        public I18nString MakeACopyMenuItemTooltip { get { return GetTranslation("MakeACopyMenuItemTooltip"); } }
        public I18nString PresenterViewMenuItemTooltip { get { return GetTranslation("PresenterViewMenuItemTooltip"); } }
        public I18nString LorvinoRemoteMenuItemTooltip { get { return GetTranslation("LorvinoRemoteMenuItemTooltip"); } }
        public I18nString SetPrivacyMenuItemTooltip { get { return GetTranslation("SetPrivacyMenuItemTooltip"); } }
        public I18nString ShareViewLinkMenuItemTooltip { get { return GetTranslation("ShareViewLinkMenuItemTooltip"); } }
        public I18nString ViewAnalyticsMenuItemTooltip { get { return GetTranslation("ViewAnalyticsMenuItemTooltip"); } }
        public I18nString LiveLorvinoMenuItemTooltipOffline { get { return GetTranslation("LiveLorvinoMenuItemTooltipOffline"); } }
        public I18nString AddToFolderMenuItemTooltipDisabled { get { return GetTranslation("AddToFolderMenuItemTooltipDisabled"); } }
        public I18nString DeleteMenuItemTooltipDisabled { get { return GetTranslation("DeleteMenuItemTooltipDisabled"); } }
        public I18nString EditMenuItemTooltipCommenter { get { return GetTranslation("EditMenuItemTooltipCommenter"); } }
        public I18nString EditMenuItemTooltipViewer { get { return GetTranslation("EditMenuItemTooltipViewer"); } }
        public I18nString LiveLorvinoMenuItemTooltipPaywall { get { return GetTranslation("LiveLorvinoMenuItemTooltipPaywall"); } }
        public I18nString MakeACopyMenuItemTooltipDisabled { get { return GetTranslation("MakeACopyMenuItemTooltipDisabled"); } }
        public I18nString SetPrivacyMenuItemTooltipDisabled { get { return GetTranslation("SetPrivacyMenuItemTooltipDisabled"); } }
        public I18nString ViewAnalyticsMenuItemTooltipPaywall { get { return GetTranslation("ViewAnalyticsMenuItemTooltipPaywall"); } }
        /// <summary>
        /// The Pitch collaborator keys mix shapes. AnyoneAtTeam, TeamShareDescription, Members and
        /// OutsideTeam each take one value, while the title and tooltip take none.
        /// </summary>
        public I18nString PitchCollaboratorsAnyoneAtTeam(object arg0) { return GetTranslation("PitchCollaboratorsAnyoneAtTeam", arg0); }
        public I18nString PitchCollaboratorsTitle { get { return GetTranslation("PitchCollaboratorsTitle"); } }
        public I18nString PitchCollaboratorsTeamShareDescription(object arg0) { return GetTranslation("PitchCollaboratorsTeamShareDescription", arg0); }
        public I18nString PitchCollaboratorsMembers(object arg0) { return GetTranslation("PitchCollaboratorsMembers", arg0); }
        public I18nString PitchCollaboratorsTeamShareToolTip { get { return GetTranslation("PitchCollaboratorsTeamShareToolTip"); } }
        public I18nString PitchCollaboratorsOutsideTeam(object arg0) { return GetTranslation("PitchCollaboratorsOutsideTeam", arg0); }
        public I18nString FailedToChangeCollaboratorPermission { get { return GetTranslation("FailedToChangeCollaboratorPermission"); } }
        public I18nString SavingChanges { get { return GetTranslation("SavingChanges"); } }
        public I18nString TeamShareGeneralError { get { return GetTranslation("TeamShareGeneralError"); } }
        public I18nString InvitationSent { get { return GetTranslation("InvitationSent"); } }
        /// <summary>
        /// The last plain key. Like every property above, it reaches GetTranslation with an empty
        /// arguments array.
        /// </summary>
        public I18nString CollaboratorAlreadyAddedErrorMessage { get { return GetTranslation("CollaboratorAlreadyAddedErrorMessage"); } }

        /// <summary>
        /// The manager is stored as given, with no null check. A null manager is not rejected here;
        /// instead the first member read throws NullReferenceException, when GetTranslation or
        /// GetTranslatedShortcut reads its CurrentUICulture.
        /// </summary>
        public LocalizedStrings(ILocalizationManager localizationManager)
        {
            this.localizationManager = localizationManager;
        }

        /// <summary>
        /// All text lookups funnel through here. Property calls with only a key send an empty
        /// array, and the one-, two- and three-argument methods send arrays of that length in
        /// parameter order. Being virtual, an override in a subclass redirects every property and
        /// method above, and both filter builders at the end, since they call it too.
        /// </summary>
        public virtual I18nString GetTranslation(string resourceKey, params object[] arguments)
        {
            // A new LocalizedString is made on each call from three inputs. The culture is read
            // from the manager at that moment, and the key and arguments are passed exactly as
            // received. Two calls with the same key therefore yield separate objects, and they can
            // carry different cultures if the manager's culture changed between them.
            return new LocalizedString(
                this.localizationManager.CurrentUICulture,
                resourceKey,
                arguments
                );
        }

        /// <summary>
        /// Builds a ShortcutString from the manager's current culture plus a Key and a ModifierKeys
        /// value. ModifierKeys is a flags enum, so a chord such as Ctrl+Shift+S arrives as key S
        /// with Control and Shift combined into one value. It is virtual like GetTranslation, but
        /// no other member here calls it, so an override affects only its direct callers.
        /// </summary>
        public virtual I18nString GetTranslatedShortcut(Key key, ModifierKeys modifiers)
        {
            return new ShortcutString(
                this.localizationManager.CurrentUICulture,
                key,
                modifiers
                );
        }

        /// <summary>
        /// Turns a semicolon-separated pattern list into a dialog filter string. The label key is
        /// guessed from substrings in the list, resolved once, and placed before the deduplicated
        /// patterns. The result is a plain string, not an I18nString, so it does not carry a
        /// culture of its own.
        /// </summary>
        public string GetTranslatedFileExtensionFilter(string extensionFilter)
        {
            // Splits on ';' only, so spaces around separators are kept: "*.jpg; *.png" yields
            // "*.jpg" and " *.png". Distinct with OrdinalIgnoreCase drops entries that differ only
            // in case and keeps the first spelling it meets, in original order, so "*.JPG;*.jpg"
            // leaves only "*.JPG". A null argument throws NullReferenceException here, and an
            // empty string yields one empty entry.
            var extensions = extensionFilter.Split(';').Distinct(StringComparer.OrdinalIgnoreCase);
            extensions.AsParallel().ForAll(x => x.ToLowerInvariant());

            // The four flags test the whole raw argument with String.Contains, which is ordinal
            // and case-sensitive and matches anywhere in the text. So "*.pptx" sets containsPpt,
            // while "*.PPT" sets none of the flags. The flags only pick the label; the patterns
            // returned come from the split list above.
            var containsPpt = extensionFilter.Contains("ppt");
            var containsPdf = extensionFilter.Contains("pdf");
            var containsMp4 = extensionFilter.Contains("mp4");
            var containsJpg = extensionFilter.Contains("jpg");

            var translationKey = "FilterStringAllSupportedMediaFiles";
            
            // The branches run in a fixed order and the first match wins: ppt without pdf, then
            // mp4, then jpg, then pdf, then the rest. For "*.ppt;*.pdf", containsPpt and
            // containsPdf are both true, so this test fails and, with no mp4 or jpg, the pdf
            // branch is taken. For "*.pptx" alone, only containsPpt is true, giving the PowerPoint
            // key.
            if (containsPpt && !containsPdf)
            {
                translationKey = "FilterStringPowerpointFiles";
            }
            else
                if (containsMp4)
                {
                    // mp4 outranks jpg and pdf, so "*.mp4;*.jpg;*.pdf" gets the all-media key even
                    // though image and pdf patterns are present. It also catches
                    // "*.ppt;*.pdf;*.mp4", because the ppt test above requires pdf to be absent.
                    translationKey = "FilterStringAllSupportedMediaFiles";
                }
                else
                    if (containsJpg)
                    {
                        // Reached only when the ppt test failed and there is no mp4, so
                        // "*.jpg;*.png;*.gif" gets the images key. A list with png but no jpg does
                        // not stop here and goes on to the tests below.
                        translationKey = "FilterStringAllSupportedImages";
                    }
                    else if (containsPdf)
                    {
                        // Reached when pdf is present but neither mp4 nor jpg is. This includes
                        // lists that also contain ppt, as in the "*.ppt;*.pdf" trace above.
                        translationKey = "FilterStringPdfFiles";
                    }
                    else // containsMp3
                    {
                        // Any argument containing none of the four substrings ends here, for
                        // example "*.mp3;*.wav". An empty string also lands here, giving the audio
                        // label followed by a pipe and nothing after it.
                        translationKey = "FilterStringAllSupportedAudioFiles";
                    }
            
            // Calls GetTranslation with the chosen key and no arguments, then reads Value at once,
            // so a plain string is returned. The layout is label|patterns, the form the Filter
            // property of .NET file dialogs reads. For example, "*.jpg;*.png;*.JPG" becomes the
            // images label, a pipe, and "*.jpg;*.png", because Distinct dropped the case-only
            // duplicate.
            return String.Format( "{0}|{1}", GetTranslation(translationKey).Value, String.Join(";", extensions));
        }

        /// <summary>
        /// In this overload the caller states the kind through three nullable flags instead of
        /// having it detected from the text. The extensions string is used verbatim, with no split,
        /// deduplication or case handling. A null extensions argument does not throw, since
        /// String.Format renders null as empty text, giving the label followed by a bare pipe.
        /// </summary>
        public string GetTranslatedFileExtensionFilter(string extensions, bool? ppt, bool? video, bool? audio)
        {
            // Each flag is compared with == true, so null and false count the same. Precedence is
            // ppt, then video, then audio, with images as the fallback. So (null, true, true)
            // gives the video key, (true, true, null) the PowerPoint key, and (null, null, null)
            // or (false, false, false) the images key.
            var translationKey = ppt == true ? "FilterStringPowerpointFiles" : (video == true ? "FilterStringAllSupportedVideoFiles" : (audio == true ? "FilterStringAllSupportedAudioFiles" : "FilterStringAllSupportedImages"));

            // Same label|patterns layout as the first overload. The label is resolved at once
            // through GetTranslation and its Value, and the caller's extensions text is appended
            // after the pipe exactly as given.
            return String.Format("{0}|{1}", GetTranslation(translationKey).Value, extensions);
        }
    }
}
