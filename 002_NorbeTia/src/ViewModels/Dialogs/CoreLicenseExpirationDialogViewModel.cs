namespace NorbeTia.ViewModels.Dialogs
{
    using System.Windows;
    using JalleRio.Windows.Core;
    using JalleRio.Windows.Core.Interfaces.Platform;
    using JalleRio.Windows.Core.Models;
    using JalleRio.Windows.Core.ViewModels.Dialogs;
    using JalleRio.Windows.Desktop.Interfaces;

    /// <summary>
    /// View model class for the license expiration warning dialog.
    /// </summary>
    public class CoreLicenseExpirationDialogViewModel : LicenseExpirationDialogViewModel
    {
        private readonly string email;
        private readonly bool isMigrationNeeded;

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreLicenseExpirationDialogViewModel" /> class.
        /// </summary>
        /// <param name="translationManager">Used for translation strings.</param>
        /// <param name="localizationManager">Used for language change events.</param>
        /// <param name="email">User's email that is displayed in the dialog(UI).</param>
        /// <param name="isMigrationNeeded">Should the dialog display information about swithing to newer file format.</param>
        public CoreLicenseExpirationDialogViewModel(ITranslationManager translationManager, ILocalizationManager localizationManager, string email, bool isMigrationNeeded)
            : base(translationManager, localizationManager)
        {
            this.email = email;
            this.isMigrationNeeded = isMigrationNeeded;

            // The fields are assigned before InitializeUI runs, because the override reads them.
            this.InitializeUI();
        }

        /// <inheritdoc/>
        protected override void InitializeUI()
        {
            base.InitializeUI();

            // The product title comes from the running WPF application, so the view model must be
            // built on a thread that has Application.Current.
            var productName = LorvinoApplicationExtensions.GetTitle(Application.Current);

            // Each migration variant swaps all three translation keys together; title, first line
            // and second line must stay as a matching set.
            var titleString = this.isMigrationNeeded ? "LicenseExpirationTitleMigrationNeeded" : "LicenseExpirationTitle";
            // The title translation takes the product name as {0} and the user's email as {1}.
            this.DialogTitle = string.Format(this.translationManager.GetTranslation(titleString), productName, this.email);

            var firstLineString = this.isMigrationNeeded ? "LicenseExpirationFirstLineMigrationNeeded" : "LicenseExpirationFirstLine";
            this.FirstTextLine = this.translationManager.GetTranslation(firstLineString);

            var secondLineString = this.isMigrationNeeded ? "LicenseExpirationSecondLineMigrationNeeded" : "LicenseExpirationSecondLine";
            this.SecondTextLine = this.translationManager.GetTranslation(secondLineString);
        }
    }
}
