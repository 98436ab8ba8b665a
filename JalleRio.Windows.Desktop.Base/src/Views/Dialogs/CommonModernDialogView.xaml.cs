using System.Windows;
using System.Windows.Controls;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Desktop.Views.Dialogs
{
    /// <summary>
    /// The view of the common dialog view models: the modern dialog with its title, texts and buttons.
    /// </summary>
    public partial class CommonModernDialogView : UserControl
    {
        public CommonModernDialogView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The click of a dialog button reaches here after the dialog has set its result, which is
        /// handed to the view model at the click: a binding would push nothing for Cancel, the
        /// result's default value. The keyboard flag goes first, as the dialog sets it.
        /// </summary>
        private void Dialog_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = (ICommonDialogViewModel)DataContext;
            viewModel.IsDialogClosedUsingTheKeyboard = Dialog.IsDialogClosedUsingTheKeyboard;
            viewModel.DialogResult = Dialog.Result;
        }
    }
}
