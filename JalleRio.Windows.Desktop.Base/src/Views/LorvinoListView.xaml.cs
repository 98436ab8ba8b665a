namespace JalleRio.Windows.Desktop.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for LorvinoListView.xaml
    /// </summary>
    public partial class LorvinoListView : UserControl
    {
        public LorvinoListView()
        {
            this.InitializeComponent();
        }
    }
}
