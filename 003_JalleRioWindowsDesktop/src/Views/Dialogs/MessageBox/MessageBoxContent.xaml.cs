using System.Windows.Controls;
namespace JalleRio.Windows.Desktop.Views.Dialogs.MessageBox
{
    public partial class MessageBoxContent : UserControl
    {
        /// <summary>
        /// Creates the view from its XAML, which declares no content, so the control renders
        /// nothing.
        /// </summary>
        public MessageBoxContent()
        {
            InitializeComponent();
        }
    }
}
