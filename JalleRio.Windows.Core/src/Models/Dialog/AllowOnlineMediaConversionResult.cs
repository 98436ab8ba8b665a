/*
 * Records whether the user allowed online media conversion in the dialog.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public class AllowOnlineMediaConversionResult : DialogResult
    {
        public bool IsAllowed { get; set; }
    }
}
