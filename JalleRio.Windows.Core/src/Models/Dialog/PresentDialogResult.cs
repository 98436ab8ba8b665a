/*
 * Holds the user action picked in the present dialog.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public class PresentDialogResult : DialogResult
    {
        public PresentDialogUserAction Action { get; set; }
    }
}
