/*
 * MEF-exported guard for running something only once at a time. TryToAcquire pairs with Release,
 * or TryToAcquireAsDisposable returns an attempt. Status changes are also observable.
 */
using System;
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Common.Interfaces.Threading
{
    [InheritedExport]
    public interface ISingleExecutor
    {
        IObservable<bool> StatusChanged { get; }
        bool IsRunning { get; }

        void Release();

        bool TryToAcquire();

        ISingleExecutionAttempt TryToAcquireAsDisposable();
    }
}
