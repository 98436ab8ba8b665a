/*
 * Message box outcome: inconclusive (the default, 0), cancel, or a button.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum MessageBoxUserAction
    {
        Inconclusive,

        Cancel,

        Button,
    }
}
