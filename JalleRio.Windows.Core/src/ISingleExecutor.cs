/*
 * Acquire-and-release contract, offered as a boolean call or a disposable attempt, with an
 * observable status stream.
 */
using System;

namespace JalleRio.Windows.Core {

    public interface ISingleExecutor {

        IObservable<bool> StatusChanged { get; }

        void Release();

        bool TryToAcquire();

        ISingleExecutionAttempt TryToAcquireAsDisposable();
    }
}
