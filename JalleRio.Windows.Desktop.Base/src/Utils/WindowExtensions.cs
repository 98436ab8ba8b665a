/*
 * Closes a WPF window; a null window does nothing and any exception thrown by Close is swallowed.
 */
using System.Windows;

namespace JalleRio.Windows.Desktop.Utils
{
    public static class WindowExtensions
    {
        public static void CloseSafely(this Window window)
        {
            try
            {
                window?.Close();
            }
            catch
            {
                // ignored
            }
        }
    }
}
