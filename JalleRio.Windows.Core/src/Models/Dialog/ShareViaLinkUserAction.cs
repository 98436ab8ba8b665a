/*
 * Outcome of the share-via-link dialog: closed, or finished with Done.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public enum ShareViaLinkUserAction
    {
        Close,

        Done,
    }
}
