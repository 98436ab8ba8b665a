using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.Views.Dialogs
{
    /// <summary>
    /// The view of the add-to-folder dialog view model.
    /// </summary>
    public partial class AddLorvinoToFolderDialog : UserControl
    {
        public AddLorvinoToFolderDialog()
        {
            this.InitializeComponent();
        }
    }
}
