/*
 * When the follow URL text box gains focus, all its text is selected; otherwise the control only
 * loads its XAML.
 */
namespace JalleRio.Windows.Desktop.Views
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class PresentDialogView : UserControl
    {
        public PresentDialogView()
        {
            this.InitializeComponent();
        }

        private void FollowUrlTextbox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.FollowUrlTextbox.SelectAll();
        }
    }
}
