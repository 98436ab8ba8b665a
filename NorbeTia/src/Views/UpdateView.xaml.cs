using MahApps.Metro.Controls;

namespace NorbeTia.Views
{
    /// <summary>
    /// The window that offers a downloaded update: the installed and the downloaded version, and
    /// the choice to update now or to be reminded later.
    /// </summary>
    public partial class UpdateView : MetroWindow
    {
        public UpdateView()
        {
            InitializeComponent();
        }
    }
}
