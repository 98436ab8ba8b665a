/*
 * One kind of migration, identified by Order and MigrationType. For a user it finds the folders to
 * migrate, converts each one into pez format in a target folder, and marks the user folder as
 * migrated.
 */
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;

namespace NorbeTia.Interfaces.Migration
{
    public interface ILorvinoMigrator
    {
        int Order { get; }
        string MigrationType { get; }

        bool IsMigrationNeeded(UserAccount userAccount);
        string[] GetLorvinoFoldersToMigrate(UserAccount userAccount);
        /// <summary>
        /// Returns whether the conversion of this one folder succeeded.
        /// </summary>
        bool ConvertLorvinoFolderToPezFormat(string sourceLorvinoFolderPath, string targetFolderPath);

        void MarkUserFolderAsMigrated(UserId userId);
    }
}
