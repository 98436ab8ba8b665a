/*
 * Export file errors with explicit values 0 to 3; Unknown is default.
 */
namespace JalleRio.Windows.Core.Models
{
    public enum ExportFileCreationError
    {
        Unknown = 0,
        AccessDenied = 1,
        NoAvailableSpace = 2,
        AssetNotFoundInRepo = 3
    }
}
