/*
 * Outcome of refreshing stored auth and account: completed, or one of five ways it stops.
 */
using JalleRio.Windows.Common.Logging;

namespace JalleRio.Windows.Core.Models
{
    public enum RefreshStoredAuthAndAccountResult
    {
        Completed,

        Cancelled,

        UserLoggedOut,

        RefreshAuthTokenFailed,

        RefreshUserAccountFailed,

        UserAccountExpired
    }
}
