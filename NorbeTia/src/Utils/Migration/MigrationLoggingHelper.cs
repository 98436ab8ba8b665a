/*
 * Writes the start, end and error log entries of one migration run. LogMigrationStarted stores the
 * previous version and resets two counters, and SetMigrationProgress adds one per migrated
 * lorvino, split by sync state. LogMigrationEnded reports both counts and the version. The calls
 * are expected in that order on the same instance. Every entry gets a feature field set to
 * migration.
 */
using NorbeTia.Interfaces.Migration;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Logging.Utils;
using System.Collections.Generic;

namespace NorbeTia.Utils.Migration
{
    public class MigrationLoggingHelper : IMigrationLoggingHelper
    {

        /// <summary>
        /// Count of synced lorvinos since the last LogMigrationStarted.
        /// </summary>
        private int loggedUserSynchedPrezis;

        /// <summary>
        /// Count of local, not synced, lorvinos since the last LogMigrationStarted.
        /// </summary>
        private int loggedUserLocalPrezis;

        private readonly ILogObjectFactory logObjectFactory;

        private readonly ILoggingManager loggingManager;

        /// <summary>
        /// Stays empty until LogMigrationStarted runs, so an end entry logged first reports an
        /// empty previous version.
        /// </summary>
        private string version = "";

        public MigrationLoggingHelper(ILogObjectFactory logObjectFactory, ILoggingManager loggingManager)
        {
            this.logObjectFactory = logObjectFactory;
            this.loggingManager = loggingManager;
        }

        /// <summary>
        /// Example: calls with true, true, false leave the synced count at 2 and the local count at
        /// 1.
        /// </summary>
        public void SetMigrationProgress(bool isSynced)
        {
            if (isSynced)
            {
                loggedUserSynchedPrezis++;
                return;
            }
            loggedUserLocalPrezis++;
        }

        public void LogMigrationEnded()
        {
            // The end entry uses the Dropped_NotNeeded action with an Auto trigger and carries the
            // counts gathered since the last start.
            var logEntry = GetMigrationEntry(ActionLogFieldValues.Dropped_NotNeeded);
            var extraLogFields = new List<ILogField>
            {
                logObjectFactory.CreateLogField("num_local_lorvino_own", loggedUserLocalPrezis.ToString() ),
                logObjectFactory.CreateLogField("num_synced_lorvino_own", loggedUserSynchedPrezis.ToString() ),
                logObjectFactory.CreateLogField("previous_desktop_version", version),
            };
            loggingManager.Info(logEntry, extraLogFields.ToArray());
        }

        public void LogMigrationError(string errorMessage)
        {
            var logEntry = GetMigrationErrorEntry();

            // The error text is attached as a separate field; the counters are left as they are,
            // so a later end entry still reports them.
            loggingManager.Error(logEntry, logObjectFactory.CreateLogField("errormessage", errorMessage));
        }

        public void LogMigrationStarted(string previous_desktop_version)
        {
            // Resetting here keeps the counts per run when the same instance is reused for several
            // migrations.
            version = previous_desktop_version;
            loggedUserSynchedPrezis = 0;
            loggedUserLocalPrezis = 0;
            var logEntry = GetMigrationEntry(ActionLogFieldValues.Reviewed);
            loggingManager.Info(logEntry, logObjectFactory.CreateLogField("previous_desktop_version", version));
            
        }

        /// <summary>
        /// This tag is what marks the start, end and error entries as belonging to the migration
        /// feature.
        /// </summary>
        private void AddFeatureLogEntry(ILogEntry logEntry)
        {
            logEntry.AddField(logObjectFactory, "feature", "migration"); 
        }

        private ILogEntry GetMigrationEntry(ActionLogFieldValues action)
        {
            var logEntry = logObjectFactory.CreateLogEntry(action, ObjectLogFieldValues.Application, TriggerLogFieldValues.Auto);
            AddFeatureLogEntry(logEntry);
            return logEntry;
        }

        private ILogEntry GetMigrationErrorEntry()
        {
            // Errors use the Technical trigger, where start and end entries use Auto.
            var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Dropped_TechnicalError, ObjectLogFieldValues.Application, TriggerLogFieldValues.Technical);
            AddFeatureLogEntry(logEntry);
            return logEntry;
        }

    }
}
