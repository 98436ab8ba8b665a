/*
 * DialogResult carrying the chosen PezExportFailureAction value.
 */
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.Models.Dialog
{
    public class PezExportFailureDialogResult : DialogResult
    {
        public PezExportFailureAction SelectedAction { get; set;}
    }
}
