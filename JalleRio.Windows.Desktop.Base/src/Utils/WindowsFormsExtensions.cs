/*
 * Lets Windows Forms common dialogs open modally over a WPF window by wrapping that window's
 * native handle as an IWin32Window owner. Every result other than OK, including Cancel, maps to
 * false.
 */
using System.Windows;
using System.Windows.Forms;

namespace JalleRio.Windows.Desktop.Utils
{
    public static class WindowsFormsExtensions
    {
        public static bool ShowDialog(this CommonDialog dialog, Window parent)
        {
            if (dialog.ShowDialog(new Wpf32Window(parent)) != DialogResult.OK)
            {
                return false;
            }
            return true;
        }
    }

    public class Wpf32Window : IWin32Window
    {
        public Wpf32Window(Window wpfWindow)
        {
            // The handle is captured once; a window whose native handle has not been created yet
            // gives IntPtr.Zero.
            Handle = new System.Windows.Interop.WindowInteropHelper(wpfWindow).Handle;
        }

        public System.IntPtr Handle { get; private set; }
    }
}
