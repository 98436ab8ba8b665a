/*
 * Holds which export targets, Windows and Mac, were picked in the export dialog;
 * IsAnyOptionSelected is true when at least one is.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public class ExportPresentationDialogResult : DialogResult
    {
        public ExportPresentationDialogResult(bool exportWindows, bool exportMac)
        {
            this.IsWindowsSelected = exportWindows;
            this.IsMacSelected = exportMac;
        }

        public bool IsWindowsSelected { get; }

        public bool IsMacSelected { get; }

        public bool IsAnyOptionSelected => this.IsWindowsSelected || this.IsMacSelected;
    }
}
