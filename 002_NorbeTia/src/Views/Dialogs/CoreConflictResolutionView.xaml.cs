using System.Windows.Controls;

namespace NorbeTia.Views.Dialogs
{
    public partial class CoreConflictResolutionView : UserControl
    {
        /// <summary>
        /// Only loads the empty XAML layout.
        /// </summary>
        public CoreConflictResolutionView()
        {
            InitializeComponent();
        }
    }
}
