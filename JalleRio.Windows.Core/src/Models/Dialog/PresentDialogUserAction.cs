/*
 * Outcome of the present dialog: closed, or chose to present.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public enum PresentDialogUserAction
    {
        Close,

        Present,
    }
}
