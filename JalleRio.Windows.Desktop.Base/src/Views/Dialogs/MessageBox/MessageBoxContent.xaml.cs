using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JalleRio.Windows.Core.ViewModels.Interfaces;
namespace JalleRio.Windows.Desktop.Views.Dialogs.MessageBox
{
    public partial class MessageBoxContent : UserControl
    {
        /// <summary>
        /// Creates the view from its XAML, which binds the message box view model explicitly: name
        /// conventions do not reach into this nested control.
        /// </summary>
        public MessageBoxContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the keyboard focus, so Escape reaches the box while it is shown.
        /// </summary>
        private void MessageBoxContent_Loaded(object sender, RoutedEventArgs e)
        {
            Focus();
        }

        private void MessageBoxContent_KeyDown(object sender, KeyEventArgs e)
        {
            var viewModel = DataContext as IMessageBoxViewModel;
            if (e.Key == Key.Escape && viewModel != null && viewModel.IsEscEnabled)
            {
                viewModel.EscPressed();
                e.Handled = true;
            }
        }
    }
}
