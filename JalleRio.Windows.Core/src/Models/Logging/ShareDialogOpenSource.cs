/*
 * Where the share dialog opened; log values are editor and home_screen.
 */
using JalleRio.Windows.Common.Logging;

namespace JalleRio.Windows.Core.Models.Logging
{
    public enum ShareDialogOpenSource
    {
        [LogFieldValue("editor")]
        Editor,

        [LogFieldValue("home_screen")]
        Homescreen
    }
}
