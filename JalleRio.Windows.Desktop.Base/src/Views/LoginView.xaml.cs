namespace JalleRio.Windows.Desktop.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using JalleRio.Windows.Core.ViewModels;

    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : UserControl
    {
        public LoginView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The cast assumes the handler is attached only to a TextBox; any other sender gives null
        /// here.
        /// </summary>
        private void UserName_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        /// <summary>
        /// A password box has no bindable text, so its password is handed to the model here.
        /// </summary>
        private void Password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is LoginViewModel loginViewModel)
            {
                loginViewModel.Password = ((PasswordBox)sender).Password;
            }
        }
    }
}
