/*
 * Declares read, write and upgradable-read locks, each returned as an IDisposable handle.
 */
using System;

namespace JalleRio.Windows.Common.Interfaces
{
    public interface IReaderWriterLock
    {
        IDisposable ReadLock();

        IDisposable WriteLock();

        IDisposable UpgradableReadLock();
    }
}
