/*
 * Reads the updater settings from a JSON file, using the base class's generic GetSettings to load
 * them as UpdaterSettings.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Desktop.Utils;
using JalleRio.Windows.Common.Interfaces.IO;
using NorbeTia.Interfaces;
using NorbeTia.Models;

namespace NorbeTia.Utils.App
{
    public class CoreApplicationSettingsManager : ApplicationSettingsManager, ICoreApplicationSettingsManager
    {
        /// <summary>
        /// Relative path handed to GetSettings; how it is resolved is left to the base class.
        /// </summary>
        private const string UpdaterConfigPath = "Settings/updater.json";
        
        public CoreApplicationSettingsManager(IFileManager fileManager, ISerializationHelper serializationHelper)
            : base(fileManager, serializationHelper)
        {
        }

        public UpdaterSettings GetUpdaterConfiguration()
        {
            return GetSettings<UpdaterSettings>(UpdaterConfigPath);
        }
    }
}
