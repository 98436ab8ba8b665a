/*
 * Outcome of a migration run, including not needed, cancelled and lack of disk space.
 */
namespace NorbeTia.Models
{
    public enum MigrationResult
    {
        NoMigrationNeeded,
        Finished,
        Cancelled,
        NoDiskSpace,
    }
}
