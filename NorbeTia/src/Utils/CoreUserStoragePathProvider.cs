/*
 * Adds a folder for updater downloads under the storage root to the base path provider, with one
 * subfolder for each updater version.
 */
using System;
using System.IO;
using NorbeTia.Interfaces;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Desktop.Utils;
using JalleRio.Windows.Common.Interfaces.IO;

namespace NorbeTia.Utils
{
    public class CoreUserStoragePathProvider : UserStoragePathProvider, ICoreUserStoragePathProvider
    {
        public CoreUserStoragePathProvider(IPreferencesDataStorage preferencesDataStorage,IStorageIdentifierProvider storageIdentifierProvider,
            IFileManager fileManager, IRegistryStorage registryStorage, IStructuredLogging structuredLogging)
            : base(preferencesDataStorage, storageIdentifierProvider, fileManager, registryStorage, structuredLogging)
        {
            // Fixed once at construction from the storage root; if the root later changes, this
            // path does not follow.
            UpdateDownloadFolder = Path.Combine(LorvinoStorageRoot, "Update");
        }
        
        /// <summary>
        /// For example, a version of 2.1.0 gives UpdateDownloadFolder\2.1.0. Version.ToString
        /// prints only the components that were set.
        /// </summary>
        public string GetUpdaterDownloadPath(Version updaterVersion)
        {
            return Path.Combine(UpdateDownloadFolder, updaterVersion.ToString());
        }

        /// <summary>
        /// This is get-only, so it can be assigned only in the constructor.
        /// </summary>
        public string UpdateDownloadFolder { get; }
    }
}
