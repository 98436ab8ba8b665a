/*
 * Exposes a ReaderWriterLockSlim through disposable handles. Each method blocks until its lock
 * mode is entered and returns an object whose Dispose exits that same mode, so a caller can hold
 * the lock for the length of a using block.
 */
using System;
using System.Reactive.Disposables;
using System.Threading;
using JalleRio.Windows.Common.Interfaces.Threading;

namespace JalleRio.Windows.Core.Utils
{
  public class ReaderWriterLockSlimWrapper : IReaderWriterLock
  {
    private readonly ReaderWriterLockSlim lockObject;

    public ReaderWriterLockSlimWrapper()
    {
      lockObject = new ReaderWriterLockSlim();
    }

    public IDisposable ReadLock()
    {
      lockObject.EnterReadLock();

      return Disposable.Create(() => lockObject.ExitReadLock());
    }

    public IDisposable UpgradableReadLock()
    {
      lockObject.EnterUpgradeableReadLock();

      return Disposable.Create(() => lockObject.ExitUpgradeableReadLock());
    }

    public IDisposable WriteLock()
    {
      lockObject.EnterWriteLock();

      return Disposable.Create(() => lockObject.ExitWriteLock());
    }
  }
}
