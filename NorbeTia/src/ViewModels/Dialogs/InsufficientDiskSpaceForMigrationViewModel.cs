namespace NorbeTia.ViewModels.Dialogs
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using JalleRio.Windows.Common.Interfaces;
    using JalleRio.Windows.Common.Logging;
    using JalleRio.Windows.Common.Models;
    using JalleRio.Windows.Common.Utils;
    using JalleRio.Windows.Core;
    using JalleRio.Windows.Core.Interfaces.Localization;
    using JalleRio.Windows.Core.Interfaces.Platform;
    using JalleRio.Windows.Core.Models.Platform;
    using JalleRio.Windows.Core.Models.Dialog;
    using JalleRio.Windows.Core.Models.Enums;
    using JalleRio.Windows.Core.ViewModels.Dialogs;

    /// <summary>
    /// View model class for the insufficient disk space warning dialog.
    /// </summary>
    public class InsufficientDiskSpaceForMigrationViewModel : CommonDialogViewModel<DialogResult>
    {
        private readonly IUserStoragePathProvider userStoragePathProvider;
        private readonly ITranslationManager translationManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="InsufficientDiskSpaceForMigrationViewModel" /> class.
        /// </summary>
        /// <param name="translationManager">Used for translation strings.</param>
        /// <param name="localizableViewModelHelper">Used for language change events.</param>
        /// <param name="userStoragePathProvider">Specifies the location of the user specific stored data folder, Used to identify the disk where Lorvino data is.</param>
        public InsufficientDiskSpaceForMigrationViewModel(ITranslationManager translationManager, ILocalizableViewModelHelper localizableViewModelHelper, IUserStoragePathProvider userStoragePathProvider)
            : base(localizableViewModelHelper)
        {
            this.translationManager = translationManager;
            this.userStoragePathProvider = userStoragePathProvider;
            // The storage provider has to be set before InitializeUI, because the second text line
            // is built from its path.
            this.InitializeUI();
        }

        /// <inheritdoc/>
        public override WindowId ParentWindowId => WindowId.MainWindow;

        /// <inheritdoc/>
        public override DialogResult CreateNewResult(CommonUserAction userAction)
        {
            // The dialog offers only a Close button, so every user action maps to an empty result.
            return new DialogResult();
        }

        /// <inheritdoc/>
        protected void InitializeUI()
        {
            this.LargeImage = new Uri("../Assets/Images/Dialog/warningIcon.png", UriKind.Relative);
            this.IsLargeImageShaded = false;

            this.DialogTitle = this.translationManager.GetTranslation("MigrationDiskFullTitle").ToStaticI18nString();
            this.FirstTextLine = this.translationManager.GetTranslation("MigrationDiskFullDescription").ToStaticI18nString();

            // Only the drive root is shown, for example C:\ for a storage folder on drive C, since
            // free space is a property of the whole disk.
            var diskRoot = Path.GetPathRoot(this.userStoragePathProvider.LorvinoStorageRoot);
            // The bracketed anchor markup is meant to be rendered by the dialog view as a link
            // that opens the drive root.
            this.SecondTextLine = $"{this.translationManager.GetTranslation("Open")} [a href='{diskRoot}']{diskRoot}[/a].".ToStaticI18nString();

            this.IsDefaultButtonAvailable = true;
            this.DefaultButtonText = this.translationManager.GetTranslation("Close").ToStaticI18nString();

            // A single Close button: the default button stays and the fallback button is hidden.
            this.IsFallbackButtonAvailable = false;
        }
    }
}
