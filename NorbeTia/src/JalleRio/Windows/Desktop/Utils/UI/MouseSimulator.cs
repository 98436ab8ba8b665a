using System.Runtime.InteropServices;

namespace JalleRio.Windows.Desktop.Utils.UI
{
    /// <summary>
    /// Clicks the left mouse button at a screen position, as a user would.
    /// </summary>
    public static class MouseSimulator
    {
        private const uint LeftDown = 0x0002;
        private const uint LeftUp = 0x0004;

        public static void SendClick(int x, int y)
        {
            SetCursorPos(x, y);
            mouse_event(LeftDown | LeftUp, 0, 0, 0, 0);
        }

        [DllImport("user32.dll")]
        private static extern bool SetCursorPos(int x, int y);

        [DllImport("user32.dll")]
        private static extern void mouse_event(uint flags, uint dx, uint dy, uint data, int extraInfo);
    }
}
