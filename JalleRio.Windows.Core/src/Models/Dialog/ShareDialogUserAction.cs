/*
 * Share dialog outcomes: close, remove current user, or show remote present.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public enum ShareDialogUserAction
    {
        Close,

        RemoveCurrentUserFromLorvino,

        ShowRemotePresent,
    }
}
