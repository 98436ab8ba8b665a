/*
 * Outcome of an import. The bool constructor leaves Error at its default, Unknown. The error
 * constructor sets Success to false, so even a Cancel error reads as unsuccessful.
 */
namespace JalleRio.Windows.Core.Models
{
    public class PezFileImportResult
    {
        public PezFileImportResult(bool success)
        {
            Success = success;
        }

        public PezFileImportResult(PezFileImportError error)
        {
            Success = false;
            Error = error;
        }

        public PezFileImportError Error { get; }
        public bool Success { get; }
    }

    public enum PezFileImportError
    {
        Unknown,
        AssetNotFoundInRepo,
        Cancel
    }
}
