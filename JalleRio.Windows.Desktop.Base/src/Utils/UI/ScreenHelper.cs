using System.Linq;
using System.Windows;
using System.Windows.Forms;
using JalleRio.Windows.Desktop.Helpers;

namespace JalleRio.Windows.Desktop.Utils.UI
{
    /// <summary>
    /// Finds a screen besides the primary one and the window position that centres an area on it,
    /// in the device-independent units that WPF window positions use.
    /// </summary>
    public static class ScreenHelper
    {
        /// <summary>
        /// Null when only the primary screen is attached.
        /// </summary>
        public static Screen GetFirstSecondaryScreen()
        {
            return Screen.AllScreens.FirstOrDefault(screen => !screen.Primary);
        }

        public static Point GetCenterScreenPosition(Screen screen, double width, double height)
        {
            var scaleFactor = DpiHelper.GetScaleFactor();
            var area = screen.WorkingArea;

            return new Point(
                area.Left / scaleFactor + (area.Width / scaleFactor - width) / 2,
                area.Top / scaleFactor + (area.Height / scaleFactor - height) / 2);
        }
    }
}
