/*
 * Base WPF application that persists the main window's placement through subclass-supplied
 * settings, loading it back kept on screen and saving it only when the window is in a restorable
 * state.
 */
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Models;
using JalleRio.Windows.Desktop.Settings;
using System.Configuration;
using System.Windows;
using System.Windows.Media;

namespace JalleRio.Windows.Desktop.Utils.App
{
	public abstract class LorvinoApplicationBase : Application, ILorvinoApplication
	{
		public abstract ImageSource AppIcon { get; }

		public abstract string Title { get; }

		public bool IsStartedByAcceptanceTest => false;

		public bool BringToFrontAfterStart { get; set; }

		protected abstract ApplicationSettingsBase Settings { get; }

		public WindowSettings LoadWindowSettings()
		{
		    try
		    {
			    WindowSettings windowSettings = Settings.LoadWindowSettings();
			    windowSettings.EnsureVisibilityOnScreen();
			    return windowSettings;
			}
            catch
		    {
		        // Any failure to load or adjust the settings yields null, so callers must handle a
		        // missing placement.
		        return null;
		    }
		}

        public void SaveWindowSettings(Window window)
		{
		    try
		    {
		        // A minimized window is not saved, so the last normal or maximized placement
		        // survives.
		        if (window.WindowState == WindowState.Minimized)
		        {
		            return;
		        }

		        var windowSettings = new WindowSettings
		        {
		            WindowState = window.WindowState,
		        };

		        // For a maximized window only the state is stored; size and position keep their
		        // defaults in the new WindowSettings.
		        if (window.WindowState != WindowState.Maximized)
		        {
		            windowSettings.Height = window.Height;
		            windowSettings.Width = window.Width;
		            windowSettings.Top = window.Top;
		            windowSettings.Left = window.Left;
		        }

		        Settings.SaveWindowSettings(windowSettings);
		    }
		    catch
		    {
		    }
		}
    }
}
