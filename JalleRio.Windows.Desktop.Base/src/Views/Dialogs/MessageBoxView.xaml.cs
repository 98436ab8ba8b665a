using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.Views.Dialogs
{
    /// <summary>
    /// The view of the message box view model.
    /// </summary>
    public partial class MessageBoxView : UserControl
    {
        public MessageBoxView()
        {
            this.InitializeComponent();
        }
    }
}
