/*
 * License states: trial or pro, each either current or expired.
 */
namespace JalleRio.Windows.Common.Services.Models
{
    public enum LicenseStatus
    {
        Trial,

        TrialExpired,

        Pro,

        ProExpired
    }
}
