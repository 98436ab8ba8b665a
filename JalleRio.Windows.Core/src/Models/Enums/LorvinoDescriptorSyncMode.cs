/*
 * Flags for sync direction; Upload | Download gives 3, meaning both.
 */
using System;

namespace JalleRio.Windows.Core.Models.Enums
{
    [Flags]
    public enum LorvinoDescriptorSyncMode
    {
        Upload = 1,
        
        Download = 2,
    }
}
