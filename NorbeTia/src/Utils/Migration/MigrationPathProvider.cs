/*
 * Works out the folder layout for migration, rooted in the user profile, with lorvino storage at
 * Lorvino and user workspaces at Lorvino\workspace. It tells whether a lorvino folder was synced
 * by reading the oid from its descriptor JSON. It also lists a user's subfolders whose last path
 * part has neither the Migrated- nor the Corrupted- prefix.
 */
using Newtonsoft.Json.Linq;
using NorbeTia.Interfaces.Migration;
using NorbeTia.Utils.IO;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NorbeTia.Utils.Migration
{

    public class MigrationPathProvider : IMigrationPathProvider
    {

        /// <summary>
        /// Resolved once when the type is first used and shared by every instance.
        /// </summary>
        private static readonly string RootFolder = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

        public const string PrezisFolderName = "prezis";

        public const string MigrationPrefix = "Migrated-";

        public const string CorruptionPrefix = "Corrupted-";

        private readonly IFileManager fileManager;

        public MigrationPathProvider(IFileManager fileManager)
        {
            this.fileManager = fileManager;
        }

        public string ProfileFolder
        {
            get { return RootFolder; }
        }

        public string LorvinoStorageRoot
        {
            get { return Path.Combine(ProfileFolder, "Lorvino"); }
        }

        public string LorvinoWorkspaceRoot
        {
            get { return Path.Combine(LorvinoStorageRoot, "workspace"); }
        }

        /// <summary>
        /// Returns true only when the descriptor file can be read and parsed and its oid is
        /// non-empty; a missing file, bad JSON, or any other exception gives false.
        /// </summary>
        public bool GetIfSynced(string directory)
        {
            try
            {
                string descriptorPath = Path.Combine(directory, PezConstants.LorvinoDescriptorPath);
                var descriptorContent = fileManager.ReadTextFile(descriptorPath);

                var json = JObject.Parse(descriptorContent);
                // A missing oid casts to null, and null or empty gives false.
                return !string.IsNullOrEmpty((string)json["oid"]);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Trimming backslashes first stops a trailing separator from giving an empty name:
        /// "C:\a\b\" trims to "C:\a\b" and yields "b".
        /// </summary>
        public string GetLastDirectory(string folder)
        {
            return Path.GetFileName(folder.Trim('\\'));
        }

        public IEnumerable<string> GetNonMigratedOrCorruptedFolders(string userFolder)
        {
            // Example: a subfolder "Migrated-x" or "Corrupted-x" is left out, while "x" is
            // returned.
            return fileManager.GetSubFolders(userFolder).Where(t => !GetLastDirectory(t).StartsWith(MigrationPrefix) && !GetLastDirectory(t).StartsWith(CorruptionPrefix));
        }
    }
}
