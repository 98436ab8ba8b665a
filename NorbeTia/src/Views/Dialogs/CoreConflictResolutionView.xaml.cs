using System.ComponentModel;
using System.Windows.Controls;
using JalleRio.Windows.Core.ViewModels.Dialogs;

namespace NorbeTia.Views.Dialogs
{
    public partial class CoreConflictResolutionView : UserControl
    {
        /// <summary>
        /// Hosts the conflict dialog, bound to the conflict resolution view model, and hands the
        /// dialog's choices to it.
        /// </summary>
        public CoreConflictResolutionView()
        {
            InitializeComponent();
            Dialog.PropertyChanged += Dialog_PropertyChanged;
        }

        /// <summary>
        /// The dialog has set the keyboard flag before its result, so both reach the view model in
        /// that order.
        /// </summary>
        private void Dialog_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ConflictDialog.Result))
            {
                var viewModel = (CoreConflictResolutionViewModel)DataContext;
                viewModel.IsDialogClosedUsingTheKeyboard = Dialog.IsDialogClosedUsingTheKeyboard;
                viewModel.DialogResult = Dialog.Result;
            }
        }
    }
}
