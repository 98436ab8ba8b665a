/*
 * A user control with no code-behind logic beyond loading its XAML-defined content in the
 * constructor.
 */
namespace JalleRio.Windows.Desktop.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DefaultContentView.xaml
    /// </summary>
    public partial class DefaultContentView : UserControl
    {
        public DefaultContentView()
        {
            this.InitializeComponent();
        }
    }
}
