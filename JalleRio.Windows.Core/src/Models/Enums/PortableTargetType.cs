/*
 * Flags for target platforms; Win | Mac is 0x03, meaning both.
 */
using System;

namespace JalleRio.Windows.Core.Models.Enums
{
    [Flags]
    public enum PortableTargetType
    {
        Win = 0x01,

        Mac = 0x02,
    }
}
