/*
 * Disposable result of an acquisition attempt, exposing whether acquisition succeeded.
 */
using System;

namespace JalleRio.Windows.Core {

    public interface ISingleExecutionAttempt : IDisposable {

        bool IsAcquired { get; }
    }
}
