/*
 * Copies window placement between a WindowSettings object and an ApplicationSettingsBase store by
 * reflection. Each property's Description attribute names the settings key, so loading and saving
 * use the same key mapping.
 */
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Windows;

namespace JalleRio.Windows.Desktop.Models
{
	public class WindowSettings
	{
		[Description("WindowTop")]
		public double Top { get; set; }

		[Description("WindowLeft")]
		public double Left { get; set; }

		[Description("WindowHeight")]
		public double Height { get; set; }

		[Description("WindowWidth")]
		public double Width { get; set; }

		[Description("WindowState")]
		public WindowState WindowState { get; set; }
	}

    public static class WindowsSettingsExtensions
    {
	    public static WindowSettings LoadWindowSettings(this ApplicationSettingsBase settings)
	    {
		    var result = new WindowSettings();

		    foreach (var property in typeof(WindowSettings).GetProperties())
		    {
			    var attribute = (DescriptionAttribute)property.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault();

			    // Properties without a Description attribute are skipped, so they are neither
			    // loaded nor saved.
			    if (attribute != null)
			    {
				    // The stored value is assigned as-is, so the setting's type must match the
				    // property type, for example double for Top, or reflection throws
				    // ArgumentException.
				    property.SetValue(result, settings[attribute.Description]);
			    }
		    }

		    return result;
	    }

	    public static void SaveWindowSettings(this ApplicationSettingsBase settings, WindowSettings windowSettings)
	    {
		    foreach (var property in typeof(WindowSettings).GetProperties())
		    {
			    var attribute = (DescriptionAttribute)property.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault();

			    if (attribute != null)
			    {
				    settings[attribute.Description] = property.GetValue(windowSettings);
			    }
		    }

		    // Values written through the indexer stay in memory until Save persists them.
		    settings.Save();
	    }
    }
}
