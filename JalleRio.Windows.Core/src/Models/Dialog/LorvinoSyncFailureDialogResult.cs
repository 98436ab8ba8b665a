/*
 * DialogResult plus a retry flag for sync failure dialogs.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public class LorvinoSyncFailureDialogResult : DialogResult
    {
        public bool IsRetrying { get; set; }
    }
}
