/*
 * Reports the system's horizontal DPI as a multiple of the 96 DPI baseline.
 */
using System;
using System.Windows;

namespace JalleRio.Windows.Desktop.Helpers
{
    public static class DpiHelper
    {
        public const float DefaultDpi = 96.0f;

        public static double GetScaleFactor()
        {
            using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                // At 144 DPI this returns 1.5; at 96 DPI it returns 1.
                return graphics.DpiX / DefaultDpi;
            }
        }
    }
}
