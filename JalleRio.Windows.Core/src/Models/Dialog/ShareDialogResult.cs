/*
 * Holds the user action picked in the share dialog.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public class ShareDialogResult : DialogResult
    {
        public ShareDialogUserAction Action { get; set; }
    }
}
