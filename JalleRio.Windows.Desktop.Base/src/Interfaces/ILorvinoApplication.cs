/*
 * Declares what a WPF application exposes to shared code: title, icon, two startup flags, and
 * loading and saving of window settings, read through LorvinoApplicationExtensions.
 */
using System.Windows;
using System.Windows.Media;

using JalleRio.Windows.Desktop.Models;

namespace JalleRio.Windows.Desktop.Interfaces
{
    public interface ILorvinoApplication
    {
        string Title { get; }

        ImageSource AppIcon { get; }

        bool IsStartedByAcceptanceTest { get; }

        bool BringToFrontAfterStart { get; }

        WindowSettings LoadWindowSettings();

        void SaveWindowSettings(Window window);
    }
}
