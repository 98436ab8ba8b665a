/*
 * Tells a dialog whether it was closed with the keyboard.
 */
namespace JalleRio.Windows.Core.Models.Platform
{
    public class DialogArguments
    {
        public bool IsDialogClosedUsingTheKeyboard { get; set; }
    }
}
