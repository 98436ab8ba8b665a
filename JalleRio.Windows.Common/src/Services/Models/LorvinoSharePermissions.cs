/*
 * Share permission flags; Edit and View combine bitwise, so 3 holds both.
 */
using System;

namespace JalleRio.Windows.Common.Services.Models
{
    [Flags]
    public enum LorvinoSharePermissions
    {
        Edit = 1,
        View = 2
    }
}
