/*
 * User control code-behind doing nothing beyond loading its XAML.
 */
using System.Windows.Controls;

namespace NorbeTia.Views.Dialogs
{
    public partial class FeedbackDialogView : UserControl
    {
        public FeedbackDialogView()
        {
            InitializeComponent();
        }
    }
}
