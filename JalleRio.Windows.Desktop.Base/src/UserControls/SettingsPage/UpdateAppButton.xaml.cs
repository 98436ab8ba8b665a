/*
 * Code-behind for a settings page user control whose only logic is loading its XAML in the
 * constructor.
 */
using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.UserControls.SettingsPage
{
    /// <summary>
    /// Interaction logic for UpdateAppButton.xaml
    /// </summary>
    public partial class UpdateAppButton : UserControl
    {
        #region Constructor
        public UpdateAppButton()
        {
            this.InitializeComponent();
        }
        #endregion
    }
}
