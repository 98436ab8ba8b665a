using System;
using System.IO;
using JalleRio.Windows.Desktop.Settings;

namespace NorbeTia.Properties
{
    // JalleRio.Windows.Core uses the application's settings defined in files (App.config, Application.exe.config, Application.Properties.Settings.*.config)
    // It also contains Settings.settings and Settings.Designer.cs, that we don't want to use at all. Instead we want to use NorbeTia.Properties.Settings 
    // which is generated from NorbeTia/Properties/Settings.settings. When we are using FrameworkSettings a problem arises because of this difference.
    // NorbeTia/Properties/Settings.settings doesn't contain several values like AppSettingsPath, AppVersion, AppId, UserAgentString... And the FrameworkSettings class
    // tries to read these fields which raises exceptions. So we have to override these fields in LorvinoLocalSettingsProvider to bypass this.
    // If this wasn't the NorbeTia we could also use a stripped down file instead which would only contain these parts.
    // see JalleRio.Windows.Core.Properties.Settings.*.config name file containing stripped down settings
    // More information about the actual overrides is on the comments of the overrides below.
    public class LorvinoLocalSettingsProvider : LocalSettingsProvider
    {
        // This value in Packages/Settings.settings is default for Lorvino-s (Package). 
        // If we override the JalleRio.Windows.Desktop.PackageSettings.PackageSettingsBase.GetAppSettingsPath
        // then it would use that value and we wouldn't have the FlashSettings subfolder.
        // It is a trick, which will ensure that JalleRio.Windows doesn't create a separate folder for our settings.
        public override string ApplicationName
        {
            // The name is fixed rather than taken from configuration, so every caller sees
            // "Lorvino" whatever the settings files contain.
            get { return "Lorvino"; }
            // Assignments are ignored on purpose; letting configuration overwrite the name would
            // bring back the separate settings folder described above.
            set { }
        }

        /// <summary>
        /// Settings live directly under the local application data folder in a "Lorvino"
        /// subfolder, with no per-package or version subfolder added.
        /// </summary>
        public override string GetAppSettingsPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lorvino");
        }
    }
}
