/*
 * Outcome of creating a file. The bool constructor leaves Error at Unknown, its default first
 * value, so Error means something only when Success is false. The error constructor always sets
 * Success to false.
 */
namespace JalleRio.Windows.Core.Models
{
    public class PezFileCreationResult
    {
        public PezFileCreationResult(bool success)
        {
            Success = success;
        }

        public PezFileCreationResult(PezFileCreationError error)
        {
            Success = false;
            Error = error;
        }

        public PezFileCreationError Error { get; }
        public bool Success { get; }
    }

    public enum PezFileCreationError
    {
        Unknown,
        AccessDenied,
        NoAvailableSpace,
        AssetNotFoundInRepo,
        LorvinoNotAvailableOffline
    }
}
