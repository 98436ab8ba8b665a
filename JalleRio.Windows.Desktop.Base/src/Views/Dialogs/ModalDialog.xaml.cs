using MahApps.Metro.Controls;

namespace JalleRio.Windows.Desktop.Views.Dialogs
{
    /// <summary>
    /// The window that a dialog view is shown in, over its parent window.
    /// </summary>
    public partial class ModalDialog : MetroWindow
    {
        public ModalDialog()
        {
            this.InitializeComponent();
        }
    }
}
