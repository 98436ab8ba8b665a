/*
 * Dialog result: none, default, fallback-or-cancel, first option, or second option.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum OldDialogResult
    {
        None,

        Default,

        FallbackOrCancel,

        FirstOption,

        SecondOption,
    }
}
