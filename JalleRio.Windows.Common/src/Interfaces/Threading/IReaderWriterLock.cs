/*
 * MEF-exported reader/writer lock. Each mode returns an IDisposable, so a using block bounds the
 * held lock.
 */
using System;
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Common.Interfaces.Threading
{
    [InheritedExport]
    public interface IReaderWriterLock
    {
        IDisposable ReadLock();

        IDisposable WriteLock();

        IDisposable UpgradableReadLock();
    }
}
