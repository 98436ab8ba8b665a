/*
 * Loads the general application settings once, in the constructor, by reading a settings file
 * through the injected file manager and deserializing its text with the injected helper. If the
 * file text is blank or deserializes to null, a fallback settings object is used instead, so the
 * exposed property is non-null after construction.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Platform;

namespace JalleRio.Windows.Desktop.Utils
{
    public class ApplicationSettingsManager : IApplicationSettingsManager
    {
        private const string GeneralSettingsConfigPath = "Settings/settings.json";

        private readonly IFileManager fileManager;
        private readonly ISerializationHelper serializationHelper;

        public ApplicationSettingsManager(IFileManager fileManager, ISerializationHelper serializationHelper)
        {
            this.fileManager = fileManager;
            this.serializationHelper = serializationHelper;

            // Both fields must be assigned before this call because the settings read goes through
            // them; a read or deserialize exception propagates out of the constructor and is not
            // turned into the fallback.
            ApplicationGeneralSettings = GetApplicationGeneralSettings() ?? new ApplicationGeneralSettingsFallback();
        }

        public ApplicationGeneralSettings ApplicationGeneralSettings { get; }

        private ApplicationGeneralSettings GetApplicationGeneralSettings()
        {
            return GetSettings<ApplicationGeneralSettings>(GeneralSettingsConfigPath);
        }

        protected T GetSettings<T>(string path) where T : class
        {
            var content = fileManager.ReadTextFile(path);
            if (!string.IsNullOrWhiteSpace(content))
            {
                return serializationHelper.Deserialize<T>(content);
            }
            // Blank or whitespace-only content yields null for any class T, which is the case the
            // constructor replaces with the fallback.
            return default(T);
        }
    }
}
