using JalleRio.Windows.Desktop.Views;

namespace NorbeTia.Views
{
    /// <summary>
    /// The main window: the shell's screen (start or home) under the topmost of its dialogs.
    /// </summary>
    public partial class CoreMainShellView : MainShellViewBase
    {
        public CoreMainShellView()
        {
            InitializeComponent();
        }
    }
}
