/*
 * Code-behind whose constructor only loads the markup-defined control.
 */
using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.UserControls
{
    public partial class Spinner : UserControl
    {
        public Spinner()
        {
            InitializeComponent();
        }
    }
}
