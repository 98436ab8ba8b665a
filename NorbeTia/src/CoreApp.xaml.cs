/*
 * Application class for the WPF desktop app. It supplies the base application class with a fixed
 * title, its settings store and an icon loaded once when constructed. At startup it registers a
 * custom accent, switches the app to that accent on the light base theme, and only then hands
 * control to the base startup logic.
 */
using System;
using System.IO;
using System.Windows;
using MahApps.Metro;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.ViewModels;
using JalleRio.Windows.Desktop.Utils.App;
using System.Configuration;
using NorbeTia.Properties;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using JalleRio.Windows.Common;
using System.Windows.Interop;

namespace NorbeTia
{
	/// <summary>
	/// Interaction logic for CoreApp.xaml
	/// </summary>
	public partial class CoreApp : LorvinoApplicationBase, ICoreApplication
	{
		public const string CoreAppTitle = "Lorvino";
		public override string Title => CoreAppTitle;
		protected override ApplicationSettingsBase Settings => NorbeTia.Properties.Settings.Default;

		string[] _pezFilePaths;
		public string[] PezFilePaths
		{
			get { return _pezFilePaths; }
			set { _pezFilePaths = value; }
		}

		ImageSource _appIcon;
		public override ImageSource AppIcon => _appIcon;

		public CoreApp()
		{
			Uri uri = new Uri("pack://application:,,,/Assets/LorvinoApp.ico", UriKind.RelativeOrAbsolute);
			// The pack URI resolves to the icon embedded in the application's resources; the
			// decoded frame is kept in a field so AppIcon returns the same image every time.
			_appIcon = BitmapFrame.Create(uri);
		}
        protected override void OnStartup(StartupEventArgs e)
        {
	        // The accent must be registered under this name before ChangeAppStyle looks it up by
	        // the same name below.
	        ThemeManager.AddAccent("LorvinoAccent", new Uri("pack://application:,,,/Assets/Styles/CoreAccentStyle.xaml"));
	        ThemeManager.ChangeAppStyle(Current, 
		        ThemeManager.GetAccent("LorvinoAccent"), 
				ThemeManager.GetAppTheme("BaseLight"));

			// Base startup runs after the style change, so anything it shows starts with the
			// custom accent already applied.
			base.OnStartup(e);
        }
    }
}
