/*
 * Holds the user action picked in the share-via-link dialog.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public class ShareViaLinkDialogResult : DialogResult
    {
        public ShareViaLinkUserAction Action { get; set; }
    }
}
