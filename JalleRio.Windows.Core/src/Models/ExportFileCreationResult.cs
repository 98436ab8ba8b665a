/*
 * Reports whether an export file was created. The error constructor always sets Success to false,
 * while the bool constructor leaves Error at its default value.
 */
namespace JalleRio.Windows.Core.Models
{
    public class ExportFileCreationResult
    {
        public ExportFileCreationResult(bool success)
        {
            Success = success;
        }

        public ExportFileCreationResult(ExportFileCreationError error)
        {
            Success = false;
            Error = error;
        }

        public ExportFileCreationError Error { get; }
        public bool Success { get; }
    }
}
