/*
 * Cancellation contract exposing a CancellationToken and four
 * ExecuteUntilCompletionOrCancellationAsync overloads. Each overload hands a token to a sync
 * action, an async task, or an async task with a result, and the result overloads take a
 * cancellationResult as a value or a Func<T>. Register accepts IDisposable objects.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces
{
    public interface ILocalCancellationCoordinator
    {
        CancellationToken Token { get; }

        Task ExecuteUntilCompletionOrCancellationAsync(Action<CancellationToken> action);

        Task ExecuteUntilCompletionOrCancellationAsync(Func<CancellationToken, Task> taskFunc);
        Task<T> ExecuteUntilCompletionOrCancellationAsync<T>(Func<CancellationToken, Task<T>> taskFunc, T cancellationResult);
        Task<T> ExecuteUntilCompletionOrCancellationAsync<T>(Func<CancellationToken, Task<T>> taskFunc, Func<T> cancellationResult);

        void Register(IDisposable disposable);
    }
}
