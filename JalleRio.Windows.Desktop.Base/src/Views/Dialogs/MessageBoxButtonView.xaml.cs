using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.Views.Dialogs
{
    /// <summary>
    /// The view of a message box button view model: its text, and a click that calls its Click.
    /// </summary>
    public partial class MessageBoxButtonView : UserControl
    {
        public MessageBoxButtonView()
        {
            this.InitializeComponent();
        }
    }
}
