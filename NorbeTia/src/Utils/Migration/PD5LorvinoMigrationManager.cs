/*
 * Runs the lorvino migration for the current user with the first migrator that reports it is
 * needed, then reinitializes the lorvino store. Each folder from the migrator is converted into a
 * temporary directory and imported through a PezStructureMigrationSession. The source folder is
 * then renamed with the Migrated- or Corrupted- prefix. Progress text is updated per folder, and
 * the exit cancellation token is checked between folders. The outcome is kept in
 * LastMigrationResult.
 */
using JalleRio.Windows.Common.Utils;
using Newtonsoft.Json.Linq;
using NorbeTia.Interfaces.Migration;
using NorbeTia.Models;
using NorbeTia.Utils.Migration.Migrator;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Migration;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeTia.Utils.Migration
{
    public class PD5LorvinoMigrationManager : ILorvinoMigrationManager
    {
        private readonly IMigrationPathProvider migrationPathProvider;
        private readonly IFileManager fileManager;
        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly ILorvinoStore lorvinoStore;
        private readonly IMigrationLoggingHelper migrationLoggingHelper;
        private readonly IPezStructureImporter pezStructureImporter;
        private readonly IEnumerable<ILorvinoMigrator> migrators;
        private readonly IUserLorvinoFirstLoadingStatus userLorvinoFirstLoadingStatus;
        private readonly ITranslationManager translationManager;
        private readonly IUserStoragePathProvider userStoragePathProvider;
        private readonly ILocalCancellationCoordinator localCancellationCoordinator;

        public PD5LorvinoMigrationManager(IMigrationPathProvider migrationPathProvider, IFileManager fileManager,
           IPreferencesDataStorage preferencesDataStorage, ILorvinoStore lorvinoStore, IMigrationLoggingHelper migrationLoggingHelper,
           IPezStructureImporter pezStructureImporter, IEnumerable<ILorvinoMigrator> migrators,
           IUserLorvinoFirstLoadingStatus userLorvinoFirstLoadingStatus, ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory,
           ITranslationManager translationManager, IUserStoragePathProvider userStoragePathProvider)
        {
            this.migrationPathProvider = migrationPathProvider;
            this.fileManager = fileManager;
            this.preferencesDataStorage = preferencesDataStorage;
            this.lorvinoStore = lorvinoStore;
            this.migrationLoggingHelper = migrationLoggingHelper;
            this.pezStructureImporter = pezStructureImporter;
            // Higher Order comes first; OrderByDescending is deferred, so the sort runs again each
            // time migrators is enumerated.
            this.migrators = migrators.OrderByDescending(t => t.Order);
            this.userLorvinoFirstLoadingStatus = userLorvinoFirstLoadingStatus;
            this.translationManager = translationManager;
            this.userStoragePathProvider = userStoragePathProvider;
            // Tied to the Exit cancellation reason, and checked only between folders, never during
            // a single import.
            localCancellationCoordinator = localCancellationCoordinatorFactory.GetLocalCancellationCoordinator(CancellationReason.Exit);
        }

        /// <summary>
        /// Null until Migrate has run once.
        /// </summary>
        public MigrationResult LastMigrationResult { get; private set; }

        public async Task Migrate()
        {
            foreach (var migrator in migrators)
            {
                // Only the first migrator that needs to run does so in one call; any others wait
                // for a later call.
                if (migrator.IsMigrationNeeded(preferencesDataStorage.UserAccount))
                {
                    LastMigrationResult = await PerformMigration(migrator);
                    // The store is reinitialized whatever the result, including Cancelled and
                    // NoDiskSpace, so lorvinos imported so far are loaded.
                    await lorvinoStore.Initialize();
                    return;
                }
            }

            LastMigrationResult = MigrationResult.NoMigrationNeeded;
        }

        /// <summary>
        /// A null account never needs migration; otherwise one migrator that needs to run is
        /// enough.
        /// </summary>
        public bool IsMigrationNeeded(UserAccount userAccount)
        {
            if (userAccount == null)
            {
                return false;
            }

            return migrators.Any(p => p.IsMigrationNeeded(userAccount));
        }

        /// <summary>
        /// Cancellation returns before MarkUserFolderAsMigrated, so the user folder keeps its name
        /// and the next run resumes; folders already renamed are not picked up again by
        /// GetLorvinoFoldersToMigrate. Errors other than lack of disk space are logged but still
        /// return Finished.
        /// </summary>
        public virtual async Task<MigrationResult> PerformMigration(ILorvinoMigrator migrator)
        {
            try
            {
                migrationLoggingHelper.LogMigrationStarted(migrator.MigrationType);
                // The user id is captured before the loop and later names the folder that is
                // marked as migrated.
                var userId = preferencesDataStorage.UserAccount.UserId;
                var lorvinoFoldersToMigrate = migrator.GetLorvinoFoldersToMigrate(preferencesDataStorage.UserAccount);

                int indexProcessing = 0;
                foreach (var sourceLorvinoFolder in lorvinoFoldersToMigrate)
                {
                    if (localCancellationCoordinator.Token.IsCancellationRequested)
                    {
                        return MigrationResult.Cancelled;
                    }

                    // The counter is 1-based: the third of five folders passes 3 and 5 to the
                    // translated format string.
                    userLorvinoFirstLoadingStatus.ProgressText = string.Format(translationManager.GetTranslation("MigrationInProgress"), ++indexProcessing, lorvinoFoldersToMigrate.Length);
                    // The using block disposes the temporary copy after the import, whether or not
                    // the import succeeded.
                    using (var pezTempFolder = ConvertLorvinoFolderToPezFormatInCache(migrator, sourceLorvinoFolder))
                    {
                        // Null means conversion failed for a reason other than disk space; the
                        // folder is marked corrupted and the loop moves on.
                        if (pezTempFolder == null)
                        {
                            fileManager.AddPrefixToFolderName(sourceLorvinoFolder, MigrationPathProvider.CorruptionPrefix);
                            continue;
                        }

                        var migratedSuccessfully = await MigrateLorvinoFolder(pezTempFolder.Path);
                        // The source folder is renamed only after its import attempt, so it ends
                        // with exactly one of the two prefixes.
                        fileManager.AddPrefixToFolderName(sourceLorvinoFolder, migratedSuccessfully
                            ? MigrationPathProvider.MigrationPrefix
                            : MigrationPathProvider.CorruptionPrefix);
                    }
                }

                // Reached only when the loop ends without cancellation or an escaping exception.
                migrator.MarkUserFolderAsMigrated(userId);
                migrationLoggingHelper.LogMigrationEnded();
            }
            catch (NotEnoughSpaceForMigrationException)
            {
                // Running out of disk space stops the whole run; the finally block still clears
                // the progress text.
                return MigrationResult.NoDiskSpace;
            }
            catch (Exception ex)
            {
                // Any other failure is logged, and the method then returns Finished.
                migrationLoggingHelper.LogMigrationError(ex.Message);
            }
            finally
            {
                userLorvinoFirstLoadingStatus.ProgressText = null;
            }

            return MigrationResult.Finished;
        }

        /// <summary>
        /// Returns a temporary directory holding the converted folder, which the caller must
        /// dispose, or null after logging. An IOException caused by lack of space is rethrown as
        /// NotEnoughSpaceForMigrationException, and the general catch below does not catch an
        /// exception thrown from a catch block.
        /// </summary>
        public virtual ITemporaryDirectory ConvertLorvinoFolderToPezFormatInCache(ILorvinoMigrator migrator, string sourceLorvinoFolder)
        {
            ITemporaryDirectory temporaryFolder = null;
            try
            {
                temporaryFolder = userStoragePathProvider.GetTemporaryDirectory();
                migrator.ConvertLorvinoFolderToPezFormat(sourceLorvinoFolder, temporaryFolder.Path);
                return temporaryFolder;
            }
            catch (IOException ex)
            {
                migrationLoggingHelper.LogMigrationError($"{ex.Message} - at {sourceLorvinoFolder}");
                // The null check covers GetTemporaryDirectory itself throwing; the partial copy is
                // removed before the result is decided.
                temporaryFolder?.Dispose();

                if (ex.IsNoAvailableSpace())
                {
                    throw new NotEnoughSpaceForMigrationException();
                }

                return null;
            }
            catch (Exception ex)
            {
                migrationLoggingHelper.LogMigrationError($"{ex.Message} - at {sourceLorvinoFolder}");
                temporaryFolder?.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Returns true only when the import finished. The progress count is raised only after a
        /// successful import, with the sync state read beforehand from the temporary copy. Any
        /// failure is logged and returns false.
        /// </summary>
        public virtual async Task<bool> MigrateLorvinoFolder(string tempLorvinoFolder)
        {
            try
            {
                var descriptorPath = Path.Combine(tempLorvinoFolder, "lorvino", "descriptor.json");
                // A descriptor without a title casts to null and falls back to "Migrated".
                var title = (string)JObject.Parse(fileManager.ReadTextFile(descriptorPath))["title"] ?? "Migrated";

                var isSynced = migrationPathProvider.GetIfSynced(tempLorvinoFolder);
                await CreateNewSession(tempLorvinoFolder).Import(title);
                migrationLoggingHelper.SetMigrationProgress(isSynced);
                return true;
            }
            catch (Exception ex)
            {
                migrationLoggingHelper.LogMigrationError(ex.Message + " - at " + tempLorvinoFolder);
                return false;
            }
        }

        /// <summary>
        /// Each folder gets a new session bound to its own temporary path.
        /// </summary>
        public virtual IPezStructureMigrationSession CreateNewSession(string temporaryPath)
        {
            return new PezStructureMigrationSession(lorvinoStore, pezStructureImporter, temporaryPath);
        }
    }
}
