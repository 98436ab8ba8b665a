/*
 * Extension methods on a WPF Application that read and clear the initial scheme URL when the app
 * is an IPitchApplication, and otherwise return null or do nothing.
 */
using System.Windows;

namespace JalleRio.Windows.Desktop.Interfaces
{
    public static class PitchApplicationExtensions
    {
        public static string GetInitialSchemeUrl(this Application app)
        {
            return (app as IPitchApplication)?.InitialSchemeUrl;
        }

        /// <summary>
        /// After clearing, GetInitialSchemeUrl returns null, the same as for an app that is not an
        /// IPitchApplication, so callers cannot tell the two cases apart.
        /// </summary>
        public static void ClearInitialSchemeUrl(this Application app)
        {
            var pitchApp = app as IPitchApplication;
            if (pitchApp != null)
            {
                pitchApp.InitialSchemeUrl = null;
            }
        }
    }
}
