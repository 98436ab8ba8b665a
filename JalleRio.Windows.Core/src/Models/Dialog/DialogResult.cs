/*
 * Base dialog outcome with a keyboard-close flag; each subclass below adds one property.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public class DialogResult
    {
        public bool IsDialogClosedUsingTheKeyboard { get; set; }
    }
}
