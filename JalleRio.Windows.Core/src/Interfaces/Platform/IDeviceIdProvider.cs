/*
 * Exposes a device identifier as a read-only string to MEF consumers.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface IDeviceIdProvider
    {
        string DeviceId { get; }
    }
}
