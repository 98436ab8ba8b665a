/*
 * Holds absolute pack URIs for a font, images, logos, an icon file and a XAML style stored as
 * resources in the Lorvino.Classic assembly. Each field is built the same way: String.Format
 * places the assembly name in the {0} slot, and the resulting string goes to the Uri constructor.
 * No field depends on another. The runtime runs the initializer on the first access to any member,
 * so callers need no setup call.
 */
using System;

namespace JalleRio.Windows.Core.Models
{
    /// <summary>
    /// Pack URIs for files compiled as WPF resources into the Lorvino.Classic assembly. Every
    /// field is built by the static initializer, so one malformed string makes the first access to
    /// any member here throw a TypeInitializationException. The failure does not stay limited to
    /// the resource with the bad address.
    /// </summary>
    public static class CoreResources
    {
        public static Uri FontsIconsTtf = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Fonts/Icons.ttf", "Lorvino.Classic"));
        /// <summary>
        /// The two app icon sizes are separate files and separate Uri objects. Choosing a size
        /// means choosing the field, since nothing here scales or falls back from one to the other.
        /// </summary>
        public static Uri AppIcon_128x128 = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/App/icon_128x128.png", "Lorvino.Classic"));
        /// <summary>
        /// Fields are public static but not readonly, so assigning one anywhere replaces that URI
        /// for every later reader in the process. Nothing here restores the value the initializer
        /// built.
        /// </summary>
        public static Uri AppIcon_64x64 = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/App/icon_64x64.png", "Lorvino.Classic"));
        /// <summary>
        /// The path after component/ must match where the file sits in the project. The Uri
        /// constructor does not look the resource up, so a wrong path only fails later, when
        /// something loads from this URI.
        /// </summary>
        public static Uri ConflictCoeditNote = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Conflict/coeditNote.png", "Lorvino.Classic"));
        /// <summary>
        /// The Uri constructor accepts these strings only once the pack scheme is registered with
        /// System.Uri, which WPF's packaging types do when they load. Touching this class before
        /// that, as in a test without a WPF application, can make the initializer throw.
        /// </summary>
        public static Uri ConflictLatestVersion = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Conflict/latestVersion.png", "Lorvino.Classic"));
        /// <summary>
        /// The HomeView group holds several pairs whose second file name ends in Black, such as
        /// folder.png and folderBlack.png. Each variant is its own file and its own field.
        /// </summary>
        public static Uri HomeViewAddfolder = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/addfolder.png", "Lorvino.Classic"));
        /// <summary>
        /// The assembly name is passed as a literal in every line rather than shared. Renaming the
        /// assembly therefore means editing each field's argument. A missed one still builds a
        /// valid URI, but it points at an assembly name that no longer exists.
        /// </summary>
        public static Uri HomeViewFolder = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/folder.png", "Lorvino.Classic"));
        public static Uri HomeViewFolderBlack = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/folderBlack.png", "Lorvino.Classic"));
        public static Uri HomeViewFolderShared = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/folderShared.png", "Lorvino.Classic"));
        public static Uri HomeViewFolderSharedBlack = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/folderSharedBlack.png", "Lorvino.Classic"));
        public static Uri HomeViewFollow = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/follow.png", "Lorvino.Classic"));
        public static Uri HomeViewHamburger = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/hamburger.png", "Lorvino.Classic"));
        public static Uri HomeViewImport = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/import.png", "Lorvino.Classic"));
        public static Uri HomeViewLocal = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/local.png", "Lorvino.Classic"));
        public static Uri HomeViewLocalBlack = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/localBlack.png", "Lorvino.Classic"));
        public static Uri HomeViewLogout = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/logout.png", "Lorvino.Classic"));
        /// <summary>
        /// newLorvino.png here and newLorvinoButton.png at the Images root are different files
        /// despite their similar names, so the field prefix tells which folder is meant.
        /// </summary>
        public static Uri HomeViewNewLorvino = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/newLorvino.png", "Lorvino.Classic"));
        public static Uri HomeViewOwned = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/owned.png", "Lorvino.Classic"));
        public static Uri HomeViewSettings = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/settings.png", "Lorvino.Classic"));
        /// <summary>
        /// settings.png and settingsWithNotification.png are separate images, so the notified state
        /// is a different URI rather than a change to the same one.
        /// </summary>
        public static Uri HomeViewSettingsWithNotification = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/settingsWithNotification.png", "Lorvino.Classic"));
        public static Uri HomeViewShared = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/shared.png", "Lorvino.Classic"));
        public static Uri HomeViewSmiley = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/smiley.png", "Lorvino.Classic"));
        public static Uri HomeViewSynced = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/synced.png", "Lorvino.Classic"));
        public static Uri HomeViewSyncedBlack = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/HomeView/syncedBlack.png", "Lorvino.Classic"));
        /// <summary>
        /// These two sit directly under Assets/Images, outside any subfolder, so their field names
        /// carry no folder prefix. The Hover entry is a second, separate file.
        /// </summary>
        public static Uri NewLorvinoButton = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/newLorvinoButton.png", "Lorvino.Classic"));
        public static Uri NewLorvinoButtonHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/newLorvinoButtonHover.png", "Lorvino.Classic"));
        /// <summary>
        /// LorvinoCard entries mostly come in pairs: a base image and a Hover image with the same
        /// stem. A few, such as more.png, jalleRioMessaging.png, success.png and warning.png, have
        /// no Hover file listed here.
        /// </summary>
        public static Uri LorvinoCardAddToFolder = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/addToFolder.png", "Lorvino.Classic"));
        public static Uri LorvinoCardAddToFolderHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/addToFolderHover.png", "Lorvino.Classic"));
        public static Uri LorvinoCardAnalytics = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/analytics.png", "Lorvino.Classic"));
        public static Uri LorvinoCardAnalyticsHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/analyticsHover.png", "Lorvino.Classic"));
        public static Uri LorvinoCardExport = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/export.png", "Lorvino.Classic"));
        public static Uri LorvinoCardExportHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/exportHover.png", "Lorvino.Classic"));
        public static Uri LorvinoCardExportPortable = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/exportPortable.png", "Lorvino.Classic"));
        public static Uri LorvinoCardExportPortableHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/exportPortableHover.png", "Lorvino.Classic"));
        public static Uri LorvinoCardMakeACopy = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/makeACopy.png", "Lorvino.Classic"));
        public static Uri LorvinoCardMakeACopyHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/makeACopyHover.png", "Lorvino.Classic"));
        public static Uri LorvinoCardMore = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/more.png", "Lorvino.Classic"));
        public static Uri LorvinoCardMoveToLocal = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/moveToLocal.png", "Lorvino.Classic"));
        public static Uri LorvinoCardMoveToLocalHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/moveToLocalHover.png", "Lorvino.Classic"));
        public static Uri LorvinoCardMoveToSynced = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/moveToSynced.png", "Lorvino.Classic"));
        public static Uri LorvinoCardMoveToSyncedHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/moveToSyncedHover.png", "Lorvino.Classic"));
        /// <summary>
        /// Three not-downloaded images exist: a base, its Hover variant, and an Offline variant
        /// that has no Hover counterpart in this list.
        /// </summary>
        public static Uri LorvinoCardNotDownloadedIcon = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/notDownloadedIcon.png", "Lorvino.Classic"));
        public static Uri LorvinoCardNotDownloadedIconHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/notDownloadedIconHover.png", "Lorvino.Classic"));
        public static Uri LorvinoCardNotDownloadedOfflineIcon = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/notDownloadedOfflineIcon.png", "Lorvino.Classic"));
        public static Uri LorvinoCardPresent = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/present.png", "Lorvino.Classic"));
        public static Uri LorvinoCardPresentHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/presentHover.png", "Lorvino.Classic"));
        public static Uri LorvinoCardJalleRioMessaging = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/jalleRioMessaging.png", "Lorvino.Classic"));
        public static Uri LorvinoCardRemove = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/remove.png", "Lorvino.Classic"));
        public static Uri LorvinoCardRemoveHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/removeHover.png", "Lorvino.Classic"));
        public static Uri LorvinoCardRename = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/rename.png", "Lorvino.Classic"));
        public static Uri LorvinoCardRenameHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/renameHover.png", "Lorvino.Classic"));
        public static Uri LorvinoCardShare = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/share.png", "Lorvino.Classic"));
        public static Uri LorvinoCardShareHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/shareHover.png", "Lorvino.Classic"));
        public static Uri LorvinoCardSuccess = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/success.png", "Lorvino.Classic"));
        public static Uri LorvinoCardSyncing = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/syncing.png", "Lorvino.Classic"));
        public static Uri LorvinoCardSyncingHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/syncingHover.png", "Lorvino.Classic"));
        public static Uri LorvinoCardWarning = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/LorvinoCard/warning.png", "Lorvino.Classic"));
        /// <summary>
        /// Share file names use hyphens, such as anyone-highlight.png and me-and-my-collabs.png,
        /// while the field names are PascalCase. The hyphens are part of the file names and must
        /// stay in the strings; only the field names are free to differ.
        /// </summary>
        public static Uri ShareAnyoneHighlight = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/anyone-highlight.png", "Lorvino.Classic"));
        public static Uri ShareAnyone = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/anyone.png", "Lorvino.Classic"));
        public static Uri ShareCollabs = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/collabs.png", "Lorvino.Classic"));
        public static Uri ShareCommenter = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/commenter.png", "Lorvino.Classic"));
        public static Uri ShareCommenterHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/commenterHover.png", "Lorvino.Classic"));
        public static Uri ShareEditor = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/editor.png", "Lorvino.Classic"));
        public static Uri ShareEditorHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/editorHover.png", "Lorvino.Classic"));
        public static Uri ShareInfo = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/info.png", "Lorvino.Classic"));
        public static Uri ShareMeAndMyCollabs = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/me-and-my-collabs.png", "Lorvino.Classic"));
        public static Uri ShareMyCollaborators = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/my-collaborators.png", "Lorvino.Classic"));
        /// <summary>
        /// This file uses the suffix -highlighted while anyone-highlight.png uses -highlight. A new
        /// entry's path therefore can't be derived from a pattern and has to be copied from the
        /// actual file name.
        /// </summary>
        public static Uri ShareMyCollabsHighlighted = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/my-collabs-highlighted.png", "Lorvino.Classic"));
        public static Uri ShareOwner = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/owner.png", "Lorvino.Classic"));
        /// <summary>
        /// In this folder the Hover suffix appears only on the commenter, editor and viewer images.
        /// people-with-link instead has a -highlighted variant and no Hover file.
        /// </summary>
        public static Uri SharePeopleWithLinkHighlighted = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/people-with-link-highlighted.png", "Lorvino.Classic"));
        public static Uri SharePeopleWithLink = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/people-with-link.png", "Lorvino.Classic"));
        public static Uri SharePresentTooltip = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/present-tooltip.png", "Lorvino.Classic"));
        public static Uri ShareShare = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/share.png", "Lorvino.Classic"));
        public static Uri ShareViewer = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/viewer.png", "Lorvino.Classic"));
        public static Uri ShareViewerHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/Share/viewerHover.png", "Lorvino.Classic"));
        /// <summary>
        /// The SyncProgress folder holds four files for one sync icon, named active, hover,
        /// inactive and offline. Each is a separate Uri.
        /// </summary>
        public static Uri SyncProgressSyncIconActive = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/SyncProgress/syncIconActive.png", "Lorvino.Classic"));
        public static Uri SyncProgressSyncIconHover = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/SyncProgress/syncIconHover.png", "Lorvino.Classic"));
        public static Uri SyncProgressSyncIconInactive = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/SyncProgress/syncIconInactive.png", "Lorvino.Classic"));
        public static Uri SyncProgressSyncIconOffline = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/SyncProgress/syncIconOffline.png", "Lorvino.Classic"));
        /// <summary>
        /// Unlike the SyncProgress icons, syncStatusOffline.png lives at the root of Assets/Images,
        /// so its path has no subfolder.
        /// </summary>
        public static Uri SyncStatusOffline = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Images/syncStatusOffline.png", "Lorvino.Classic"));
        /// <summary>
        /// Logo files sit under Assets/Logo rather than Assets/Images and keep capitalized file
        /// names such as Vertical.png, which the string must reproduce.
        /// </summary>
        public static Uri LogoVertical = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Logo/Vertical.png", "Lorvino.Classic"));
        public static Uri LogoVerticalWhite = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Logo/VerticalWhite.png", "Lorvino.Classic"));
        public static Uri LogoVerticalWhiteBanner = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Logo/VerticalWhiteBanner.png", "Lorvino.Classic"));
        /// <summary>
        /// The .ico file sits at the root of Assets, one level above the Images folder.
        /// </summary>
        public static Uri LorvinoAppIco = new Uri(String.Format("pack://application:,,,/{0};component/Assets/LorvinoApp.ico", "Lorvino.Classic"));
        /// <summary>
        /// This entry points to a XAML file, not an image. The pack URI form is the same, and the
        /// Uri carries no hint of the resource's type, so whoever uses it decides how to load it.
        /// </summary>
        public static Uri StylesCoreAccentStyleXaml = new Uri(String.Format("pack://application:,,,/{0};component/Assets/Styles/CoreAccentStyle.xaml", "Lorvino.Classic"));
    }
}
