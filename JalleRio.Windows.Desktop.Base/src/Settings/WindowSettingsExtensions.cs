/*
 * Clamps a saved window position and size to the virtual screen spanning all monitors. A window
 * touching the screen shifts just enough to fit inside; one fully off-screen moves to its top-left
 * corner. Width and height are then capped at the screen's size.
 */
using JalleRio.Windows.Desktop.Models;
using System;
using System.Windows;

namespace JalleRio.Windows.Desktop.Settings
{
    public static class WindowSettingsExtensions
    {
        public static void EnsureVisibilityOnScreen(this WindowSettings windowSettings)
        {
            var virtualScreen = new Rect(
              SystemParameters.VirtualScreenLeft,
              SystemParameters.VirtualScreenTop,
              SystemParameters.VirtualScreenWidth,
              SystemParameters.VirtualScreenHeight);

            var windowRect = new Rect(
                windowSettings.Left,
                windowSettings.Top,
                windowSettings.Width,
                windowSettings.Height);

            if (virtualScreen.IntersectsWith(windowRect)) // At least partially on a screen
            {
                // Move to within the virtual screen bounds
                windowSettings.Left += Math.Min(0, virtualScreen.Left + virtualScreen.Width - windowSettings.Left - windowSettings.Width);
                // Runs after the right-edge shift so that a window wider than the screen keeps its
                // left edge on screen.
                windowSettings.Left -= Math.Min(0, windowSettings.Left - virtualScreen.Left);

                windowSettings.Top += Math.Min(0, virtualScreen.Top + virtualScreen.Height - windowSettings.Top - windowSettings.Height);
                windowSettings.Top -= Math.Min(0, windowSettings.Top - virtualScreen.Top);
            }
            else // Off screen
            {
                windowSettings.Left = virtualScreen.Left;
                windowSettings.Top = virtualScreen.Top;
            }

            windowSettings.Width = Math.Min(windowSettings.Width, Math.Max(virtualScreen.Width, 0));
            windowSettings.Height = Math.Min(windowSettings.Height, Math.Max(virtualScreen.Height, 0));
        }
    }
}
