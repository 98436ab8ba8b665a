/*
 * DialogResult carrying the chosen PezImportConflictAction alongside the keyboard-close flag.
 */
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.Models.Dialog
{
    public class PezImportConflictDialogResult : DialogResult
    {
        public PezImportConflictAction SelectedAction { get; set; }
    }
}
