using System.Windows.Controls;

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
    }
}
