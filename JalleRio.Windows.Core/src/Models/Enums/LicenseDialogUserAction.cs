/*
 * License dialog outcome: none, upgrade the license, or download another application.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum LicenseDialogUserAction
    {
        None,

        UpgradeLicense,

        DownloadOtherApplication,
    }
}
