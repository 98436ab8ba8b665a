/*
 * Gathers fixed pack URIs for the assets of the JalleRio assembly. Most are images in per-feature
 * folders under Assets/Images. The rest are a clicker illustration, an icon font, logos, an .ico
 * file and three style files kept in other folders under Assets. Field names join the folder path
 * after Assets/Images, or after Assets for the other folders, with the file name in PascalCase.
 * The extension appears only for files that are not .png. The static fields are initialized
 * together before first use, so one literal the Uri constructor rejects makes every field fail on
 * access. A wrong path still compiles without complaint.
 */
using System;

namespace JalleRio.Windows.Core.Models
{
    /// <summary>
    /// Pack URIs for assets built into the JalleRio assembly, named after the part before
    /// ";component". That assembly must be loaded for these to resolve.
    /// </summary>
    public static class PitchResources
    {
        /// <summary>
        /// The Bluetooth folder sits directly under Assets rather than Assets/Images, which is why
        /// the name starts with Bluetooth.
        /// </summary>
        public static Uri BluetoothIllustrationClicker = new Uri("pack://application:,,,/JalleRio;component/Assets/Bluetooth/illustration-clicker.png");
        /// <summary>
        /// Names the font file itself under Assets/Fonts. As with the .ico and .xaml entries, the
        /// extension is kept in the field name, while .png images drop it.
        /// </summary>
        public static Uri FontsIconsTtf = new Uri("pack://application:,,,/JalleRio;component/Assets/Fonts/Icons.ttf");
        /// <summary>
        /// The underscore and size from icon_128x128.png stay in the field name, so the two App
        /// icons differ only in that suffix. App is the folder under Assets/Images.
        /// </summary>
        public static Uri AppIcon_128x128 = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/App/icon_128x128.png");
        public static Uri AppIcon_64x64 = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/App/icon_64x64.png");
        /// <summary>
        /// Files placed directly in Assets/Images get no folder prefix: the camelCase file name
        /// only gains a capital first letter, so appbarBackBlack.png gives AppbarBackBlack.
        /// </summary>
        public static Uri AppbarBackBlack = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/appbarBackBlack.png");
        public static Uri AppbarBackWhite = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/appbarBackWhite.png");
        public static Uri BackgroundPattern = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/backgroundPattern.png");
        public static Uri Browser = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/browser.png");
        public static Uri CustomStartingPoint = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/customStartingPoint.png");
        /// <summary>
        /// Hyphens in file names mark word breaks: Details/chevron-left-dark.png becomes
        /// DetailsChevronLeftDark, and chevron-left-hover.png and chevron-left.png follow the same
        /// rule.
        /// </summary>
        public static Uri DetailsChevronLeftDark = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Details/chevron-left-dark.png");
        public static Uri DetailsChevronLeftHover = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Details/chevron-left-hover.png");
        public static Uri DetailsChevronLeft = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Details/chevron-left.png");
        public static Uri DetailsInsightsIllustration = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Details/insights-illustration.png");
        /// <summary>
        /// link-setting.png and link-setting-hover.png are a pair; the -hover ending becomes Hover
        /// at the end of the field name.
        /// </summary>
        public static Uri DetailsLinkSettingHover = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Details/link-setting-hover.png");
        public static Uri DetailsLinkSetting = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Details/link-setting.png");
        public static Uri DetailsMoreVertical = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Details/more-vertical.png");
        /// <summary>
        /// DetailsPlusWhite and DetailsPlus are two separate files; the -white ending becomes a
        /// White suffix.
        /// </summary>
        public static Uri DetailsPlusWhite = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Details/plus-white.png");
        public static Uri DetailsPlus = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Details/plus.png");
        /// <summary>
        /// Editor holds a single file, so this is the only field with the Editor prefix.
        /// </summary>
        public static Uri EditorLoading = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Editor/loading.png");
        /// <summary>
        /// Several HomeView icons come with a Black variant, such as deleteFolder and
        /// deleteFolderBlack. Each variant is its own file, so moving the HomeView folder means
        /// editing every field in the group.
        /// </summary>
        public static Uri HomeViewAddFolder = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/addFolder.png");
        public static Uri HomeViewDeleteFolder = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/deleteFolder.png");
        public static Uri HomeViewDeleteFolderBlack = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/deleteFolderBlack.png");
        public static Uri HomeViewFolder = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/folder.png");
        public static Uri HomeViewFolderBlack = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/folderBlack.png");
        public static Uri HomeViewFolderShared = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/folderShared.png");
        public static Uri HomeViewFolderSharedBlack = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/folderSharedBlack.png");
        public static Uri HomeViewHamburger = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/hamburger.png");
        public static Uri HomeViewImport = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/import.png");
        public static Uri HomeViewLocal = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/local.png");
        public static Uri HomeViewLogout = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/logout.png");
        public static Uri HomeViewNewLorvino = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/newLorvino.png");
        /// <summary>
        /// owned, shared and synced sit in HomeView with no Black variant, unlike most of the
        /// folder icons.
        /// </summary>
        public static Uri HomeViewOwned = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/owned.png");
        public static Uri HomeViewRenameFolder = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/renameFolder.png");
        public static Uri HomeViewRenameFolderBlack = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/renameFolderBlack.png");
        public static Uri HomeViewSettings = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/settings.png");
        public static Uri HomeViewSettingsWithNotification = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/settingsWithNotification.png");
        public static Uri HomeViewShared = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/shared.png");
        public static Uri HomeViewSynced = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/HomeView/synced.png");
        public static Uri Mail = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/mail.png");
        /// <summary>
        /// Mucuka is a top-level file; NativeViewMucukaPortable3x is a different file under
        /// NativeView.
        /// </summary>
        public static Uri Mucuka = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/mucuka.png");
        /// <summary>
        /// Every NativeView file ends in -3x, which the name keeps as a trailing 3x: back-3x.png
        /// becomes NativeViewBack3x and fullscreen-exit-3x.png becomes NativeViewFullscreenExit3x.
        /// </summary>
        public static Uri NativeViewBack3x = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/NativeView/back-3x.png");
        public static Uri NativeViewFullscreen3x = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/NativeView/fullscreen-3x.png");
        public static Uri NativeViewFullscreenExit3x = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/NativeView/fullscreen-exit-3x.png");
        public static Uri NativeViewMucukaPortable3x = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/NativeView/mucuka-portable-3x.png");
        public static Uri NativeViewMute3x = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/NativeView/mute-3x.png");
        public static Uri NativeViewNavigationLeft3x = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/NativeView/navigation-left-3x.png");
        public static Uri NativeViewNavigationRight3x = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/NativeView/navigation-right-3x.png");
        public static Uri NativeViewPause3x = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/NativeView/pause-3x.png");
        public static Uri NativeViewPlay3x = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/NativeView/play-3x.png");
        public static Uri NativeViewSound3x = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/NativeView/sound-3x.png");
        public static Uri NativeViewSpinner3x = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/NativeView/spinner-3x.png");
        /// <summary>
        /// NewLorvinoButton and NewLorvinoButtonHover are two files side by side in Assets/Images;
        /// the Hover suffix in these names comes straight from the file names.
        /// </summary>
        public static Uri NewLorvinoButton = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/newLorvinoButton.png");
        public static Uri NewLorvinoButtonHover = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/newLorvinoButtonHover.png");
        /// <summary>
        /// The Paywall file names already start with a capital letter, so the field name repeats
        /// them unchanged after the folder prefix, and the URI path keeps the file's own casing.
        /// </summary>
        public static Uri PaywallAnalytics = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Paywall/Analytics.png");
        public static Uri PaywallCommenting = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Paywall/Commenting.png");
        public static Uri PaywallLiveLorvino = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Paywall/LiveLorvino.png");
        /// <summary>
        /// PdfExport holds four images, and the folder name is reused as the prefix exactly, so
        /// done.png gives PdfExportDone.
        /// </summary>
        public static Uri PdfExportDone = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/PdfExport/done.png");
        public static Uri PdfExportLaptopIllustration = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/PdfExport/laptop-illustration.png");
        public static Uri PdfExportPdfIllustration = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/PdfExport/pdf-illustration.png");
        public static Uri PdfExportProgress = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/PdfExport/progress.png");
        /// <summary>
        /// This LorvinoCard group lives in the JalleRio assembly, while CommonResources has a
        /// LorvinoCard group of different files in JalleRio.Windows.Desktop.Base. The assembly
        /// segment of the URI decides which one is read.
        /// </summary>
        public static Uri LorvinoCardNotDownloadedIcon = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/LorvinoCard/notDownloadedIcon.png");
        public static Uri LorvinoCardNotDownloadedIconHover = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/LorvinoCard/notDownloadedIconHover.png");
        /// <summary>
        /// notDownloadedOfflineIcon keeps the word order of its file name, giving
        /// LorvinoCardNotDownloadedOfflineIcon rather than an Offline suffix.
        /// </summary>
        public static Uri LorvinoCardNotDownloadedOfflineIcon = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/LorvinoCard/notDownloadedOfflineIcon.png");
        public static Uri LorvinoCardLorvinoCoreMessaging = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/LorvinoCard/lorvinoCoreMessaging.png");
        public static Uri LorvinoCardSuccess = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/LorvinoCard/success.png");
        public static Uri LorvinoCardSyncing = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/LorvinoCard/syncing.png");
        public static Uri LorvinoCardSyncingHover = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/LorvinoCard/syncingHover.png");
        public static Uri LorvinoCardWarning = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/LorvinoCard/warning.png");
        /// <summary>
        /// Privacy has three files for each option, plain, Hover and Selected, for both Private and
        /// Public, making six fields in the group.
        /// </summary>
        public static Uri PrivacyPrivate = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Privacy/Private.png");
        public static Uri PrivacyPrivateHover = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Privacy/PrivateHover.png");
        public static Uri PrivacyPrivateSelected = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Privacy/PrivateSelected.png");
        public static Uri PrivacyPublic = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Privacy/Public.png");
        public static Uri PrivacyPublicHover = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Privacy/PublicHover.png");
        public static Uri PrivacyPublicSelected = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Privacy/PublicSelected.png");
        /// <summary>
        /// The Share group pairs commenter, editor and viewer with Hover variants. owner, create,
        /// revoke, teamMembers and graySpinner have a single file each.
        /// </summary>
        public static Uri ShareCommenter = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Share/commenter.png");
        public static Uri ShareCommenterHover = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Share/commenterHover.png");
        public static Uri ShareCreate = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Share/create.png");
        public static Uri ShareEditor = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Share/editor.png");
        public static Uri ShareEditorHover = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Share/editorHover.png");
        public static Uri ShareGraySpinner = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Share/graySpinner.png");
        public static Uri ShareOwner = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Share/owner.png");
        public static Uri ShareRevoke = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Share/revoke.png");
        public static Uri ShareTeamMembers = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Share/teamMembers.png");
        public static Uri ShareViewer = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Share/viewer.png");
        public static Uri ShareViewerHover = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Share/viewerHover.png");
        /// <summary>
        /// Same relative path as CommonResources.ShareWarning, but it resolves inside the JalleRio
        /// assembly.
        /// </summary>
        public static Uri ShareWarning = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Share/warning.png");
        /// <summary>
        /// Skills covers three levels, master, novice and skilled, each in a large and a small
        /// file, six fields in all; the -large and -small endings become Large and Small.
        /// </summary>
        public static Uri SkillsMasterLarge = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Skills/master-large.png");
        public static Uri SkillsMasterSmall = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Skills/master-small.png");
        public static Uri SkillsNoviceLarge = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Skills/novice-large.png");
        public static Uri SkillsNoviceSmall = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Skills/novice-small.png");
        public static Uri SkillsSkilledLarge = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Skills/skilled-large.png");
        public static Uri SkillsSkilledSmall = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/Skills/skilled-small.png");
        /// <summary>
        /// SyncProgress has four icon states, Active, Hover, Inactive and Offline, all in one
        /// folder. SyncStatusOffline is a separate top-level file outside this group.
        /// </summary>
        public static Uri SyncProgressSyncIconActive = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/SyncProgress/syncIconActive.png");
        public static Uri SyncProgressSyncIconHover = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/SyncProgress/syncIconHover.png");
        public static Uri SyncProgressSyncIconInactive = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/SyncProgress/syncIconInactive.png");
        public static Uri SyncProgressSyncIconOffline = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/SyncProgress/syncIconOffline.png");
        public static Uri SyncStatusOffline = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/syncStatusOffline.png");
        /// <summary>
        /// TemplateSync file names are camelCase phrases, so newTemplatesAvailable.png becomes
        /// TemplateSyncNewTemplatesAvailable.
        /// </summary>
        public static Uri TemplateSyncNewTemplatesAvailable = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/TemplateSync/newTemplatesAvailable.png");
        public static Uri TemplateSyncSyncingTemplatesSuccessful = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/TemplateSync/syncingTemplatesSuccessful.png");
        /// <summary>
        /// TransparentPoint is a top-level file and follows the plain camelCase-to-PascalCase rule.
        /// </summary>
        public static Uri TransparentPoint = new Uri("pack://application:,,,/JalleRio;component/Assets/Images/transparentPoint.png");
        /// <summary>
        /// Logo is a folder directly under Assets, like Bluetooth and Fonts, so these names begin
        /// with Logo.
        /// </summary>
        public static Uri LogoGoogle = new Uri("pack://application:,,,/JalleRio;component/Assets/Logo/Google.png");
        public static Uri LogoVertical = new Uri("pack://application:,,,/JalleRio;component/Assets/Logo/Vertical.png");
        public static Uri LogoVerticalWhite = new Uri("pack://application:,,,/JalleRio;component/Assets/Logo/VerticalWhite.png");
        /// <summary>
        /// The .ico file sits at the root of Assets, so its name is only the file name plus the Ico
        /// extension.
        /// </summary>
        public static Uri LorvinoAppIco = new Uri("pack://application:,,,/JalleRio;component/Assets/LorvinoApp.ico");
        /// <summary>
        /// The Styles entries point at .xaml files in Assets/Styles. PitchAccentStyle.xaml is
        /// singular, and the field name follows the file name exactly, unlike BaseAccentStyles.xaml
        /// in CommonResources.
        /// </summary>
        public static Uri StylesAnalyticsStylesXaml = new Uri("pack://application:,,,/JalleRio;component/Assets/Styles/AnalyticsStyles.xaml");
        public static Uri StylesPitchAccentStyleXaml = new Uri("pack://application:,,,/JalleRio;component/Assets/Styles/PitchAccentStyle.xaml");
        public static Uri StylesTemplateChooserStylesXaml = new Uri("pack://application:,,,/JalleRio;component/Assets/Styles/TemplateChooserStyles.xaml");
    }
}
