/*
 * Abstract export dialog in which the user ticks Windows, Mac or both. Save is enabled while at
 * least one is ticked. The result carries the two flags only when the user confirms through
 * SaveAndClose; any other action yields (false, false). Subclasses supply LorvinoTitle.
 */
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;


namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    public abstract class ExportPresentationDialogViewModel : DialogViewModelBase<ExportPresentationDialogResult, CommonUserAction>, IExportPresentationDialogViewModel
    {
        public ExportPresentationDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper) : base(localizableViewModelHelper)
        {
            // Windows starts ticked, so Save is enabled as soon as the dialog opens.
            IsWindowsSelected = true;
        }

        public abstract string LorvinoTitle { get; }

        private bool isWindowsSelected;

        public bool IsWindowsSelected
        {
            get
            {
                return isWindowsSelected;
            }
            set
            {
                // Returning early on an unchanged value avoids raising change notifications that
                // have nothing to report.
                if (value == isWindowsSelected)
                {
                    return;
                }
                isWindowsSelected = value;
                NotifyOfPropertyChange(nameof(IsWindowsSelected));
                // IsSaveEnabled is derived from both checkboxes, so each setter re-raises it.
                NotifyOfPropertyChange(() => IsSaveEnabled);
            }
        }

        private bool isMacSelected;

        public bool IsMacSelected
        {
            get
            {
                return isMacSelected;
            }
            set
            {
                if (value == isMacSelected)
                {
                    return;
                }
                isMacSelected = value;
                NotifyOfPropertyChange(nameof(IsMacSelected));
                NotifyOfPropertyChange(() => IsSaveEnabled);
            }
        }

        public bool IsSaveEnabled => IsWindowsSelected || IsMacSelected;

        public override WindowId ParentWindowId => WindowId.MainWindow;

        public void SaveAndClose()
        {
            DialogResult = CommonUserAction.Default;
        }

        public override ExportPresentationDialogResult CreateNewResult(CommonUserAction userAction)
        {
            // Cancel or any other non-Default action reports nothing to export, even when boxes
            // are still ticked. For example, Windows and Mac ticked and then Cancel gives (false,
            // false).
            if (userAction != CommonUserAction.Default)
                return new ExportPresentationDialogResult(false, false);

            return new ExportPresentationDialogResult(IsWindowsSelected, IsMacSelected);
        }
    }
}
