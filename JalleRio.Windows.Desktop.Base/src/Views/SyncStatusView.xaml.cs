namespace JalleRio.Windows.Desktop.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SyncStatusView.xaml
    /// </summary>
    public partial class SyncStatusView : UserControl
    {
        public SyncStatusView()
        {
            this.InitializeComponent();
        }
    }
}
