/*
 * DialogResult carrying the chosen OpenOldLorvinoAction alongside the inherited keyboard flag.
 */
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.Models.Dialog
{
    public class OldLorvinoOnlineViewerDialogResult : DialogResult
    {
        public OpenOldLorvinoAction SelectedAction { get; set; }
    }
}
