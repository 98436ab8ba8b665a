/*
 * Records whether the user confirmed the delete the dialog asked about.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public class DeleteConfirmationResult : DialogResult
    {
        public bool IsDeleteConfirmed { get; set; }
    }
}
