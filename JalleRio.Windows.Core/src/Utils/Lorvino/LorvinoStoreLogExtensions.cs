/*
 * Attaches a synced version and a server value to a structured log entry as decimal strings. It
 * keeps each AddField result and returns the final entry for chaining.
 */
using JalleRio.Windows.Common.Logging.Interfaces;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    public static class LorvinoStoreLogExtensions
    {
        public static IStructuredLogEntry WithInvalidSyncedVersionInfo(this IStructuredLogEntry logEntry, uint syncedVersion, uint uploadedHashFromServer)
        {
            logEntry = logEntry.AddField("synced_version", syncedVersion.ToString(), false);
            logEntry = logEntry.AddField("version_from_server", uploadedHashFromServer.ToString(), false);

            return logEntry;
        }
    }
}
