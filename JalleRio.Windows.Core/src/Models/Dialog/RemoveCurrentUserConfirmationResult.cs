/*
 * Dialog result that adds whether the user confirmed the deletion.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public class RemoveCurrentUserConfirmationResult : DialogResult
	{
	    public bool IsDeleteConfirmed { get; set; }
	}
}
