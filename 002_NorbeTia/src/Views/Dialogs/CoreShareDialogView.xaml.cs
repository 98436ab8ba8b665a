using System.Windows;
using System.Windows.Controls;

namespace NorbeTia.Views.Dialogs
{
    public partial class CoreShareDialogView : UserControl
    {
        public CoreShareDialogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selects the whole URL whenever the box gets focus, so one copy action takes all of it.
        /// </summary>
        private void CopyUrlTextbox_GotFocus(object sender, RoutedEventArgs e)
        {
            CopyUrlTextbox.SelectAll();
        }
    }
}
