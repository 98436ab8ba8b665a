namespace JalleRio.Windows.Desktop.Views.Dialogs
{
    /// <summary>
    /// The view of the message box view model.
    /// </summary>
    public partial class MessageBoxView : System.Windows.Controls.UserControl
    {
        public MessageBoxView()
        {
            InitializeComponent();
        }
    }
}
