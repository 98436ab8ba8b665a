using System;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// Represents the possible reasons of the cancellation.
    /// </summary>
    [Flags]
    public enum CancellationReason: byte
    {
        /// <summary>
        /// Each reason takes its own bit, so several reasons can be combined in one byte, for
        /// example Exit | Logout gives 3.
        /// </summary>
        Exit                    = 1 << 0,
        Logout                  = 1 << 1,
        ConnectionChanged       = 1 << 2,
        UpdateLorvinoCardVisibility   = 1 << 3,
        LibraryRefresh          = 1 << 4,
        CreatingPortable        = 1 << 5
    }
}
