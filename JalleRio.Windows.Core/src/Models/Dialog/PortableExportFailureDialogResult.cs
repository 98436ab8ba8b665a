/*
 * Holds the action chosen in the dialog shown when a portable export fails.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public class PortableExportFailureDialogResult : DialogResult
    {
        public JalleRio.Windows.Core.Models.Enums.PortableExportFailureAction SelectedAction { get; set; }
    }
}
