/*
 * Adds launching the already downloaded updater to the platform update manager contracts, and
 * requires implementers to be disposable.
 */
using System;
using JalleRio.Windows.Core.Interfaces.Platform;

namespace NorbeTia.Interfaces
{
    public interface ICoreAutoUpdaterManager : IAutoUpdaterManager, IAutoUpdateManager, IDisposable
    {
        void StartDownloadedUpdater();
    }
}
