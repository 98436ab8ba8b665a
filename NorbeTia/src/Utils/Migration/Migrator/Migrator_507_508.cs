/*
 * Migrates a user's lorvinos from the old layout, where workspace\<userId>\prezis\prezis.json
 * lists descriptors whose "dir" names each folder. IsMigrationNeeded only checks that this list
 * exists. GetLorvinoFoldersToMigrate reads the list, keeps existing folders once each, and caches
 * each folder's descriptor. ConvertLorvinoFolderToPezFormat uses that cache to copy a folder and
 * write an extended descriptor into the target. MarkUserFolderAsMigrated renames the whole user
 * folder with the Migrated- prefix.
 */
using Newtonsoft.Json.Linq;
using NorbeTia.Interfaces.Migration;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using JalleRio.Windows.Common.Models;
using System.IO;
using System.Linq;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Desktop.Utils;
using JalleRio.Windows.Desktop.Helpers;
using JalleRio.Windows.Common.Interfaces.IO;

namespace NorbeTia.Utils.Migration.Migrator
{

    public class Migrator_507_508 : ILorvinoMigrator
    {

        protected readonly IMigrationPathProvider migrationPathProvider;

        protected readonly IFileManager fileManager;

        protected readonly IMigrationLoggingHelper migrationLoggingHelper;

        /// <summary>
        /// Filled by GetLorvinoFoldersToMigrate and read by ConvertLorvinoFolderToPezFormat, so
        /// folders are found only after the list has been built on this instance.
        /// </summary>
        private readonly Dictionary<string, JObject> prezDescriptorsByPath;

        public Migrator_507_508(IMigrationPathProvider migrationPathProvider, IFileManager fileManager,
            IMigrationLoggingHelper migrationLoggingHelper)
        {
            this.migrationPathProvider = migrationPathProvider;
            this.fileManager = fileManager;
            this.migrationLoggingHelper = migrationLoggingHelper;

            prezDescriptorsByPath = new Dictionary<string, JObject>();
        }

        /// <summary>
        /// The manager passes this value to LogMigrationStarted, where it is logged as the previous
        /// desktop version.
        /// </summary>
        public string MigrationType => "5.0.7";

        /// <summary>
        /// The manager sorts migrators by descending Order, so a higher value is checked first.
        /// </summary>
        public int Order => 1;

        public bool IsMigrationNeeded(UserAccount userAccount)
        {
            var userId = userAccount.UserId;
            // Example path: <profile>\Lorvino\workspace\<userId>\prezis\prezis.json.
            var oldVersionLorvinoFolder = Path.Combine(migrationPathProvider.LorvinoWorkspaceRoot, userId.Value, MigrationPathProvider.PrezisFolderName);
            var prezisJsonPath = Path.Combine(oldVersionLorvinoFolder, "prezis.json");
            return fileManager.FileExists(prezisJsonPath);
        }

        public string[] GetLorvinoFoldersToMigrate(UserAccount userAccount)
        {
            var sourceFolder = Path.Combine(migrationPathProvider.LorvinoWorkspaceRoot, userAccount.UserId.Value, MigrationPathProvider.PrezisFolderName);
            var descriptors = GetDescriptorList(sourceFolder);
            // A read or parse failure has already been logged and gives null, which is treated
            // like an empty list.
            if (descriptors == null || descriptors.Count == 0)
            {
                return new string[0];
            }

            var sourceLorvinoFolders = new List<string>();
            foreach (var descriptor in descriptors)
            {
                var folderPathPart = descriptor.GetString("dir");

                // Entries without a "dir" value cannot be located and are skipped.
                if (folderPathPart == null) continue;

                var sourceLorvinoPublicFolderPath = Path.Combine(sourceFolder, folderPathPart);

                // Missing folders are skipped, and so are repeats; when two entries name the same
                // folder, the first one keeps its descriptor.
                if (!fileManager.DirectoryExists(sourceLorvinoPublicFolderPath) ||
                    sourceLorvinoFolders.Contains(sourceLorvinoPublicFolderPath))
                {
                    continue;
                }

                // The indexer overwrites, so calling this again on the same instance replaces
                // earlier cached descriptors.
                prezDescriptorsByPath[sourceLorvinoPublicFolderPath] = descriptor;
                sourceLorvinoFolders.Add(sourceLorvinoPublicFolderPath);
            }

            return sourceLorvinoFolders.ToArray();
        }

        /// <summary>
        /// Returns the descriptor objects from prezis.json, or null after logging when reading
        /// fails, the content is not a JSON array, or an element is not an object.
        /// </summary>
        public virtual List<JObject> GetDescriptorList(string sourceFolder)
        {
            try
            {
                var descriptorPath = Path.Combine(sourceFolder, "prezis.json");
                var descriptorContent = fileManager.ReadTextFile(descriptorPath);
                JArray json = null;
                if (!descriptorContent.TryParseJArray(ref json))
                {
                    throw new Exception("descriptors file corrupted!");
                }
                
                // Cast<JObject> throws on a non-object element, and the catch below turns that
                // into null.
                return json.Cast<JObject>().ToList();
            }
            catch (Exception ex)
            {
                migrationLoggingHelper.LogMigrationError(ex.Message + " - at converting phase");
                return null;
            }
        }

        public bool ConvertLorvinoFolderToPezFormat(string sourceLorvinoFolderPath, string targetFolderPath)
        {
            JObject lorvinoDescriptor = null;
            // Only paths returned earlier by GetLorvinoFoldersToMigrate on this instance are
            // known; any other path returns false without copying.
            if (!prezDescriptorsByPath.TryGetValue(sourceLorvinoFolderPath, out lorvinoDescriptor))
            {
                return false;
            }

            // These are the fields the new descriptor needs that the old one lacks. JObject.Add
            // throws when a property already exists, and the cached object is changed in place, so
            // a second conversion of the same folder throws here.
            lorvinoDescriptor.Add("canEdit", true);
            lorvinoDescriptor.Add("ownerFirstName", "");
            lorvinoDescriptor.Add("ownerLastName", "");
            var descriptorContent = lorvinoDescriptor.ToString();

            // The copy runs before the write, so the new descriptor.json in the lorvino subfolder
            // replaces any copied file of that name.
            fileManager.CopyFolderContentWithExceptions(sourceLorvinoFolderPath, targetFolderPath);
            fileManager.WriteTextFileWithExceptions(Path.Combine(targetFolderPath, "lorvino"), "descriptor.json", descriptorContent);
            return true;
        }

        public void MarkUserFolderAsMigrated(UserId userId)
        {
            var sourceUserFolderPath = Path.Combine(migrationPathProvider.LorvinoWorkspaceRoot, userId.Value);
            // Example: workspace\<userId> becomes workspace\Migrated-<userId>. After this,
            // prezis.json is no longer at the old path, so IsMigrationNeeded returns false.
            var renamedFolderPath = Path.Combine(migrationPathProvider.LorvinoWorkspaceRoot, MigrationPathProvider.MigrationPrefix + userId.Value);
            fileManager.MoveFolder(sourceUserFolderPath, renamedFolderPath);
        }
    }
}
