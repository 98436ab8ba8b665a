namespace NorbeTia.ViewModels.Dialogs
{
    using JalleRio.Windows.Core.Interfaces.Localization;
    using JalleRio.Windows.Core.Interfaces.Platform;
    using JalleRio.Windows.Core.ViewModels.Dialogs;

    /// <summary>
    /// View model class for the export presentation dialog.
    /// </summary>
    public class CoreExportPresentationDialogViewModel : ExportPresentationDialogViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CoreExportPresentationDialogViewModel"/> class.
        /// </summary>
        /// <param name="localizableViewModelHelper">Used for language change events.</param>
        /// <param name="lorvinoTitle">Title of the Lorvino to appear on the Export dialog.</param>
        public CoreExportPresentationDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper, string lorvinoTitle)
            : base(localizableViewModelHelper)
        {
            // A get-only auto property can only be set in the constructor, so the title is fixed
            // for the lifetime of the dialog.
            this.LorvinoTitle = lorvinoTitle;
        }

        /// <inheritdoc/>
        public override string LorvinoTitle { get; }
    }
}
