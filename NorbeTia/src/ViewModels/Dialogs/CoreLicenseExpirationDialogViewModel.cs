namespace NorbeTia.ViewModels.Dialogs
{
    using System.Windows;
    using JalleRio.Windows.Core;
    using JalleRio.Windows.Common.Interfaces;
    using JalleRio.Windows.Core.Interfaces;
    using JalleRio.Windows.Core.Interfaces.Localization;
    using JalleRio.Windows.Core.Interfaces.Platform;
    using JalleRio.Windows.Core.Models.Enums;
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
        private readonly IUriNavigator uriNavigator;
        private string productName;
        private I18nString dialogTitle;
        private I18nString description;

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreLicenseExpirationDialogViewModel" /> class.
        /// </summary>
        /// <param name="dialogDisplayer">Shows the dialog as a message box.</param>
        /// <param name="i18n">Used for translation strings.</param>
        /// <param name="uriNavigator">Opens the upgrade page and the other application.</param>
        /// <param name="email">User's email that is displayed in the dialog(UI).</param>
        /// <param name="isMigrationNeeded">Should the dialog display information about swithing to newer file format.</param>
        public CoreLicenseExpirationDialogViewModel(IDialogDisplayer dialogDisplayer, I18n i18n, IUriNavigator uriNavigator, string email, bool isMigrationNeeded)
            : base(dialogDisplayer, i18n)
        {
            this.uriNavigator = uriNavigator;
            this.email = email;
            this.Email = email;
            this.isMigrationNeeded = isMigrationNeeded;

            // The fields are assigned before InitializeUI runs, because the override reads them.
            this.InitializeUI();
        }

        public override string AppTitle => this.productName;

        public override I18nString DefaultButtonText => this.i18n.LicenseExpirationUpgrade;

        public override I18nString DialogTitle => this.dialogTitle;

        public override I18nString Description => this.description;

        public override string OtherApplicationName => string.Empty;

        /// <summary>
        /// The upgrade button opens the renewal or upgrade page of the account; the dialog changes
        /// nothing about the licence itself.
        /// </summary>
        public override void HandleResult(LicenseDialogUserAction licenseDialogUserAction)
        {
            switch (licenseDialogUserAction)
            {
                case LicenseDialogUserAction.UpgradeLicense:
                    this.uriNavigator.TryNavigateToAccountRenewOrUpgrade(false);
                    break;
                case LicenseDialogUserAction.DownloadOtherApplication:
                    this.uriNavigator.TryNavigateToBusinessApp();
                    break;
            }
        }

        protected void InitializeUI()
        {
            // The product title comes from the running WPF application, so the view model must be
            // built on a thread that has Application.Current.
            this.productName = LorvinoApplicationExtensions.GetTitle(Application.Current);

            // Each migration variant swaps all three translation keys together; title, first line
            // and second line must stay as a matching set.
            // The title translation takes the product name as {0} and the user's email as {1}.
            this.dialogTitle = this.isMigrationNeeded ? this.i18n.LicenseExpirationTitleMigrationNeeded(this.productName, this.email) : this.i18n.LicenseExpirationTitle(this.productName, this.email);

            var firstLine = this.isMigrationNeeded ? this.i18n.LicenseExpirationFirstLineMigrationNeeded : this.i18n.LicenseExpirationFirstLine;

            var secondLine = this.isMigrationNeeded ? this.i18n.LicenseExpirationSecondLineMigrationNeeded : this.i18n.LicenseExpirationSecondLine;
            this.description = $"{firstLine?.Value}\n{secondLine?.Value}".ToStaticI18nString();
        }
    }
}
