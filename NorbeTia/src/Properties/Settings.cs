/*
 * Four window placement values stored as doubles and one WindowState, each read and written
 * through the settings base indexer under its own property name.
 */
using System.Configuration;
using System.Windows;

namespace NorbeTia.Properties
{
    /// <summary>
    /// The main window's placement, which LorvinoApplicationBase loads and saves by these names,
    /// kept per user in the "Lorvino" settings folder through LorvinoLocalSettingsProvider.
    /// </summary>
    [SettingsProvider(typeof(LorvinoLocalSettingsProvider))]
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single shared instance so that reads and writes from several
        /// threads go through a lock.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// The indexer key must match the property name, because the settings base looks the value
        /// up under that name.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double WindowTop
        {
            get { return (double)this["WindowTop"]; }
            set { this["WindowTop"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public double WindowLeft
        {
            get { return (double)this["WindowLeft"]; }
            set { this["WindowLeft"] = value; }
        }

        /// <summary>
        /// Before any save, the window opens 1280 by 720 at position 0,0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("720")]
        public double WindowHeight
        {
            get { return (double)this["WindowHeight"]; }
            set { this["WindowHeight"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("1280")]
        public double WindowWidth
        {
            get { return (double)this["WindowWidth"]; }
            set { this["WindowWidth"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("Normal")]
        public WindowState WindowState
        {
            // The default text "Normal" is converted to the enum value when it is first read.
            get { return (WindowState)this["WindowState"]; }
            set { this["WindowState"] = value; }
        }
    }
}
