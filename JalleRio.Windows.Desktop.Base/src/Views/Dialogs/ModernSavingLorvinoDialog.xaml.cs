using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.Views.Dialogs
{
    /// <summary>
    /// The view of the dialog shown while a presentation is saved before its editor closes.
    /// </summary>
    public partial class ModernSavingLorvinoDialog : UserControl
    {
        public ModernSavingLorvinoDialog()
        {
            this.InitializeComponent();
        }
    }
}
