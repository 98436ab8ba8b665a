namespace NorbeTia.ViewModels.Dialogs
{
    using System;
    using JalleRio.Windows.Common.Logging.Interfaces;
    using JalleRio.Windows.Core;
    using JalleRio.Windows.Core.Interfaces;
    using JalleRio.Windows.Core.Interfaces.Localization;
    using JalleRio.Windows.Core.Interfaces.Platform;
    using JalleRio.Windows.Core.ViewModels.Dialogs;

    /// <summary>
    /// View model class for the terms of use dialog.
    /// </summary>
    public class CoreTermsOfUseViewModel : TermsOfUseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CoreTermsOfUseViewModel" /> class.
        /// </summary>
        /// <param name="translationManager">Used for translation strings.</param>
        /// <param name="localizationManager">Used for language change events.</param>
        /// <param name="structuredLogging">Used for logging.</param>
        /// <param name="uriNavigator">Used for opening links.</param>
        public CoreTermsOfUseViewModel(IStructuredLogging structuredLogging, IUriNavigator uriNavigator, IDialogDisplayer dialogDisplayer, I18n i18n)
            : base(structuredLogging, uriNavigator, dialogDisplayer, i18n)
        {
        }

        /// <inheritdoc/>
        public override Uri TermsOfUseDialogIconUri
        {
            // A pack URI that loads the icon from the JalleRio.Windows.Desktop assembly's
            // resources, not from a file on disk; a new Uri is built on every read.
            get { return new Uri("pack://application:,,,/JalleRio.Windows.Desktop.Base;component/Assets/Images/App/icon_128x128.png", UriKind.RelativeOrAbsolute); }
        }
    }
}
