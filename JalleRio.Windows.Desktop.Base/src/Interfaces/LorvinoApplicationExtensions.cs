/*
 * Extension methods on a WPF Application that forward each ILorvinoApplication member through an
 * as cast. Code can call them on Application.Current without knowing the concrete application
 * type.
 */
namespace JalleRio.Windows.Desktop.Interfaces
{
    using System.Windows;
    using System.Windows.Media;

    using JalleRio.Windows.Desktop.Models;

    /// <summary>
    /// Fallbacks when the Application does not implement ILorvinoApplication: null for references,
    /// false for flags, nothing on save.
    /// </summary>
    public static class LorvinoApplicationExtensions
    {
        public static string GetTitle(this Application app)
        {
            // The as cast gives null both for a null app and for an app of another type, and ?.
            // passes that null on.
            return (app as ILorvinoApplication)?.Title;
        }

        public static ImageSource GetIcon(this Application app)
        {
            return (app as ILorvinoApplication)?.AppIcon;
        }

        public static bool StartedByAcceptanceTest(this Application app)
        {
            // ?. lifts the flag to bool?, and ?? false turns the missing case into false.
            return (app as ILorvinoApplication)?.IsStartedByAcceptanceTest ?? false;
        }

        public static bool BringToFrontAfterStart(this Application app)
        {
            return (app as ILorvinoApplication)?.BringToFrontAfterStart ?? false;
        }

        public static WindowSettings LoadWindowSettings(this Application app)
        {
            // Callers must handle a null WindowSettings, which comes back whenever the app is not
            // an ILorvinoApplication.
            return (app as ILorvinoApplication)?.LoadWindowSettings();
        }

        /// <summary>
        /// No value is returned, so callers cannot tell whether anything was saved.
        /// </summary>
        public static void SaveWindowSettings(this Application app, Window window)
        {
            (app as ILorvinoApplication)?.SaveWindowSettings(window);
        }
    }
}
