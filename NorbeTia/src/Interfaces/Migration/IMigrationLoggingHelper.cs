/*
 * Logs the start of migration with the previous desktop version, its end and its errors, and
 * records sync progress.
 */
namespace NorbeTia.Interfaces.Migration
{
    public interface IMigrationLoggingHelper
    {
        void SetMigrationProgress(bool isSynched);
        void LogMigrationStarted(string previous_desktop_version);
        void LogMigrationEnded();
        void LogMigrationError(string errorMessage);
    }
}
