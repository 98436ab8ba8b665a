/*
 * Code-behind for a user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace NorbeTia.Views.Dialogs
{
    public partial class CoreExportPresentationDialog : UserControl
    {
        public CoreExportPresentationDialog()
        {
            InitializeComponent();
        }
    }
}
