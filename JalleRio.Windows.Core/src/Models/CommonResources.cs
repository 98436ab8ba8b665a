/*
 * Holds fixed pack URIs for shared images and one style file packaged in the
 * JalleRio.Windows.Desktop.Base assembly, so callers such as MessageBoxImage name an asset by
 * field instead of by path string. Each field name is the folder under Assets/Images plus the file
 * name in PascalCase. Top-level images have no folder prefix. The fields are static and are
 * initialized together before first use. A literal the Uri constructor rejects would therefore
 * surface as a type initialization failure on access to any field here.
 */
using System;

namespace JalleRio.Windows.Core.Models
{
    /// <summary>
    /// Pack URIs for images and styles built into the JalleRio.Windows.Desktop.Base assembly. The
    /// ",,," after "application:" is the encoded "///" authority that WPF pack URIs require.
    /// </summary>
    public static class CommonResources
    {
        /// <summary>
        /// Images directly in Assets/Images, like apple.png, carry no folder prefix in their field
        /// names.
        /// </summary>
        public static Uri Apple = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/apple.png");
        /// <summary>
        /// The Dialog group maps to Assets/Images/Dialog. Renaming or moving a file there means
        /// editing its path here, because nothing checks these strings at compile time.
        /// </summary>
        public static Uri DialogAllowConversion = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Dialog/allowConversion.png");
        public static Uri DialogConflictDialogWarningIcon = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Dialog/conflictDialogWarningIcon.png");
        public static Uri DialogCrossedCloud = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Dialog/crossedCloud.png");
        public static Uri DialogExportWarningIcon = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Dialog/exportWarningIcon.png");
        public static Uri DialogImportWarningIcon = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Dialog/importWarningIcon.png");
        public static Uri DialogUac = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Dialog/uac.png");
        /// <summary>
        /// MessageBoxImage.BlackExplanationMark is built from this URI at 90 by 90.
        /// </summary>
        public static Uri DialogWarningIcon = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Dialog/warningIcon.png");
        /// <summary>
        /// MessageBoxImage.RedExplanationMark is built from this URI.
        /// </summary>
        public static Uri DialogWarningRed = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Dialog/warningRed.png");
        /// <summary>
        /// MessageBoxImage.YellowExplanationMark is built from this URI.
        /// </summary>
        public static Uri DialogWarningYellow = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Dialog/warningYellow.png");
        public static Uri DownArrowBig = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/downArrowBig.png");
        public static Uri DownArrowBigHover = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/downArrowBigHover.png");
        public static Uri OfflineCheckConnection = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Offline/checkConnection.png");
        /// <summary>
        /// This LorvinoCard group shares its folder name with a PitchResources group, but these
        /// files resolve inside the Desktop.Base assembly.
        /// </summary>
        public static Uri LorvinoCardComment = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/LorvinoCard/comment.png");
        public static Uri LorvinoCardDetails = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/LorvinoCard/details.png");
        public static Uri LorvinoCardEdit = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/LorvinoCard/edit.png");
        public static Uri LorvinoCardMore = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/LorvinoCard/more.png");
        public static Uri LorvinoCardOptions = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/LorvinoCard/options.png");
        public static Uri LorvinoCardPresent = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/LorvinoCard/present.png");
        public static Uri SearchLeftArrow = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Search/leftArrow.png");
        public static Uri SearchSearch = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Search/search.png");
        public static Uri SettingsMenuNotification2x = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/SettingsMenu/notification@2x.png");
        public static Uri ShareClose = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Share/close.png");
        public static Uri ShareDropup = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Share/dropup.png");
        public static Uri ShareWarning = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/Share/warning.png");
        public static Uri Windows = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/windows.png");
        /// <summary>
        /// Points to a .xaml file in Assets/Styles, not an image, which is why the extension is
        /// kept in the name.
        /// </summary>
        public static Uri StylesBaseAccentStylesXaml = new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Styles/BaseAccentStyles.xaml");
    }
}
