/*
 * Runs migration, tells whether a user account needs it, and keeps the outcome of the last run as
 * a MigrationResult.
 */
using System.Threading.Tasks;
using NorbeTia.Models;
using JalleRio.Windows.Common.Services.Models;

namespace NorbeTia.Interfaces.Migration
{
    public interface ILorvinoMigrationManager
    {
        MigrationResult LastMigrationResult { get; }

        Task Migrate();

        bool IsMigrationNeeded(UserAccount userAccount);
    }
}
