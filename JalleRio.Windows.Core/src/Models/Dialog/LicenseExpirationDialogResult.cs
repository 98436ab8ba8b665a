/*
 * Dialog result that adds whether the user chose to upgrade.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public class LicenseExpirationDialogResult : DialogResult
	{
	    public bool IsUpgradeSelected { get; set; }
	}
}
