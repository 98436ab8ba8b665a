namespace JalleRio.Windows.Desktop.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for StartView.xaml
    /// </summary>
    public partial class StartView : UserControl
    {
        public StartView()
        {
            this.InitializeComponent();
        }
    }
}
