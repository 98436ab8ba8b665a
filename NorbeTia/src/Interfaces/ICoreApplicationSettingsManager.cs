/*
 * Extends the platform settings manager with reading the updater settings: the auto-update flag
 * and the app cast URL.
 */
using NorbeTia.Models;
using JalleRio.Windows.Core.Interfaces.Platform;

namespace NorbeTia.Interfaces
{
    public interface ICoreApplicationSettingsManager : IApplicationSettingsManager
    {
        UpdaterSettings GetUpdaterConfiguration();
    }
}
