/*
 * Migrates lorvinos from a shared "prezis" folder under the workspace root, where a prezis.json
 * array lists each lorvino's owner and folder name. GetLorvinoFoldersToMigrate reads that list,
 * keeps the entries owned by the given user whose folder exists, and remembers each entry's JSON
 * by folder path. ConvertLorvinoFolderToPezFormat then copies a remembered folder to the target
 * and writes the extended entry there as descriptor.json under the lorvino root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using NorbeTia.Interfaces.Migration;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Desktop.Helpers;
using JalleRio.Windows.Desktop.Utils;
using JalleRio.Windows.Common.Interfaces.IO;
using NorbeTia.Utils.IO;

namespace NorbeTia.Utils.Migration.Migrator
{
    public class Migrator_504_505_506 : ILorvinoMigrator
    {
        protected readonly IMigrationPathProvider migrationPathProvider;
        protected readonly IFileManager fileManager;
        protected readonly IMigrationLoggingHelper migrationLoggingHelper;
        /// <summary>
        /// Filled by GetLorvinoFoldersToMigrate and read by ConvertLorvinoFolderToPezFormat, so
        /// folders must be listed before any conversion or every conversion returns false.
        /// </summary>
        private readonly Dictionary<string,JObject> prezDescriptorsByPath;

        public Migrator_504_505_506(IMigrationPathProvider migrationPathProvider, IFileManager fileManager,IMigrationLoggingHelper migrationLoggingHelper)
        {
            this.migrationPathProvider = migrationPathProvider;
            this.fileManager = fileManager;
            this.migrationLoggingHelper = migrationLoggingHelper;
            this.prezDescriptorsByPath = new Dictionary<string, JObject>();
        }

        public string MigrationType
        {
            get { return "5.0.4"; }
        }

        public int Order
        {
            get { return 0; }
        }

        public bool IsMigrationNeeded(UserAccount userAccount)
        {
            // Any workspace subfolder whose lowercased path ends in "\prezis" matches, so
            // "C:\ws\Prezis" counts.
            return fileManager.GetSubFolders(migrationPathProvider.LorvinoWorkspaceRoot).Any(t => t.ToLower().EndsWith(@"\prezis"));
        }

        public string[] GetLorvinoFoldersToMigrate(UserAccount userAccount)
        {
            var nestedFolderPath = Path.Combine(migrationPathProvider.LorvinoWorkspaceRoot, "prezis");

            var descriptors = GetDescriptorList(nestedFolderPath);
            // A missing or unreadable prezis.json gives null, which is treated like an empty list.
            if (descriptors == null || descriptors.Count == 0)
            {
                return new string[0];
            }

            var userId = userAccount.UserId;
            var userName = userAccount.UserName;
            var folders = new List<string>();
            foreach (var descriptor in descriptors)
            {
                var owner = descriptor.GetString("owner");
                var destinationFolder = descriptor.GetString("dir");
                if (owner == null || destinationFolder == null)
                {
                    continue;
                }

                // An entry is kept when its owner equals the user name or, parsed as a UserId,
                // equals the user's id; otherwise it is skipped.
                if (owner != userName && UserId.Create(owner) != userId)
                {
                    continue;
                }

                var folderPath = Path.Combine(nestedFolderPath, destinationFolder);
                // Folders that do not exist are skipped, and a folder listed twice keeps only its
                // first descriptor.
                if (fileManager.DirectoryExists(folderPath) && !folders.Contains(folderPath))
                {
                    prezDescriptorsByPath[folderPath] = descriptor;
                    folders.Add(folderPath);
                }
            }

            return folders.ToArray();
        }

        public virtual List<JObject> GetDescriptorList(string sourceFolder)
        {
            try
            {
                var descriptorPath = Path.Combine(sourceFolder, "prezis.json");
                var descriptorsParent = fileManager.ReadTextFile(descriptorPath);
                JArray descriptors = null;
                // A file that is not a JSON array is turned into an exception, so it is logged
                // through the same catch as read failures and returns null.
                if (!descriptorsParent.TryParseJArray(ref descriptors))
                {
                    throw new Exception("descriptors file corrupted!");
                }

                // Cast throws if an element is not a JSON object, and that exception is also
                // caught below and gives null.
                return descriptors.Cast<JObject>().ToList();
            }
            catch (Exception e)
            {
                this.migrationLoggingHelper.LogMigrationError(e.Message + " - at converting phase");
                return null;
            }
        }

        public bool ConvertLorvinoFolderToPezFormat(string sourceLorvinoFolderPath, string targetFolderPath)
        {
            JObject descriptor = null;
            // Only folders returned by GetLorvinoFoldersToMigrate have a descriptor, so any other
            // path returns false without copying anything.
            if (!this.prezDescriptorsByPath.TryGetValue(sourceLorvinoFolderPath, out descriptor))
            {
                return false;
            }

            // The stored JObject is changed in place, and JObject.Add throws when a name already
            // exists. These calls therefore hold only for descriptors that lack these keys and are
            // converted once.
            descriptor.Add("canEdit", true);
            descriptor.Add("ownerFirstName", "");
            descriptor.Add("ownerLastName", "");
            var descriptorString = descriptor.ToString();

            fileManager.CopyFolderContentWithExceptions(sourceLorvinoFolderPath, targetFolderPath);

            fileManager.WriteTextFileWithExceptions(Path.Combine(targetFolderPath, PezConstants.RootFolderName),
                PezConstants.DescriptorName, descriptorString);

            return true;
        }

        public void MarkUserFolderAsMigrated(UserId userId)
        {
            // not needed
        }
    }
}
