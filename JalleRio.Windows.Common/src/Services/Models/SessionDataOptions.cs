/*
 * Flags choosing which session data to set: 0 sets none, 3 sets both.
 */
using System;

namespace JalleRio.Windows.Common.Services.Models
{
    [Flags]
    public enum SessionDataOptions
    {
        SetNoSessionData = 0,
        SetLorvinoAuthCookie = 1,
        SetAuthSessionId = 2
    }
}
