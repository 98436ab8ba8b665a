/*
 * Holds the action chosen in the dialog shown when a Pez import fails.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public class PezImportFailureDialogResult : DialogResult
    {
        public JalleRio.Windows.Core.Models.Enums.PezImportFailureAction SelectedAction { get; set; }
    }
}
