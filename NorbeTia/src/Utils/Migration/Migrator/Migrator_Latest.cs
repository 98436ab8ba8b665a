/*
 * Migrates a user's own folder under the workspace root, named by the user id value, whose prezis
 * subfolder lacks prezis.json. The folders to move come from the path provider. Each is copied as
 * is when it has a descriptor under its lorvino root, and is otherwise renamed with a "Corrupted-"
 * prefix. MarkUserFolderAsMigrated then moves the user folder, so its old path is gone and
 * IsMigrationNeeded returns false.
 */
using NorbeTia.Interfaces.Migration;
using NorbeTia.Utils.IO;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Interfaces.IO;
using System.IO;
using System.Linq;

namespace NorbeTia.Utils.Migration.Migrator
{
    public class Migrator_Latest : ILorvinoMigrator
    {
        protected readonly IMigrationPathProvider migrationPathProvider;
        protected readonly IFileManager fileManager;
        protected readonly IMigrationLoggingHelper migrationLoggingHelper;

        public Migrator_Latest(IMigrationPathProvider migrationPathProvider, IFileManager fileManager, IMigrationLoggingHelper migrationLoggingHelper)
        {
            this.migrationPathProvider = migrationPathProvider;
            this.fileManager = fileManager;
            this.migrationLoggingHelper = migrationLoggingHelper;
        }

        public string MigrationType
        {
            get { return "5.2.8"; }
        }

        public int Order
        {
            get { return 2; }
        }

        public bool IsMigrationNeeded(UserAccount userAccount)
        {
            var userFolder = userAccount.UserId.Value;
            var workspaceRoot = migrationPathProvider.LorvinoWorkspaceRoot;

            var userFolderPath = Path.Combine(workspaceRoot, userFolder);

            var usersPrezisDescriptorPath = Path.Combine(workspaceRoot, userFolder, "prezis", "prezis.json");

            return fileManager.DirectoryExists(userFolderPath) && !fileManager.FileExists(usersPrezisDescriptorPath);
        }

        public string[] GetLorvinoFoldersToMigrate(UserAccount userAccount)
        {
            var prezFolderPath = Path.Combine(migrationPathProvider.LorvinoWorkspaceRoot, userAccount.UserId.Value, "prezis");
            // Choosing the folders is left entirely to the path provider, which is given the
            // user's prezis folder.
            return migrationPathProvider.GetNonMigratedOrCorruptedFolders(prezFolderPath).ToArray();
        }

        public bool ConvertLorvinoFolderToPezFormat(string sourceLorvinoFolderPath, string targetFolderPath)
        {
            var descriptorPath = Path.Combine(sourceLorvinoFolderPath, PezConstants.LorvinoDescriptorPath);
            if (!fileManager.FileExists(descriptorPath))
            {
                // The renamed folder keeps its content under a new name, and returning false
                // reports that nothing was copied.
                fileManager.AddPrefixToFolderName(sourceLorvinoFolderPath, "Corrupted-");
                return false;
            }

            fileManager.CopyFolderContentWithExceptions(sourceLorvinoFolderPath, targetFolderPath);
            return true;
        }

        public void MarkUserFolderAsMigrated(UserId userId)
        {
            var userFolder = userId.Value;
            var workspacePath = migrationPathProvider.LorvinoWorkspaceRoot;

            var userFolderPath = Path.Combine(workspacePath, userFolder);
            // The new name interpolates the UserId object itself, while the source path uses its
            // Value.
            var migratedUserFolderPath = Path.Combine(workspacePath, $"Migrated-{userId}");

            fileManager.MoveFolder(userFolderPath, migratedUserFolderPath);
        }
    }
}
