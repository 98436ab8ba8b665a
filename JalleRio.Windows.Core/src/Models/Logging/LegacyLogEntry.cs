/*
 * Extends the legacy memory log entry with a file name.
 */
namespace JalleRio.Windows.Core.Models.Logging
{
    public class LegacyLogEntry : LegacyMemoryLogEntry
    {
        public string FileName { get; set; }
    }
}
