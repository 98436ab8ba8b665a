/*
 * Runs work under one shared cancellation token and lets a caller cancel that work and wait for it
 * to finish. Each execute overload wraps its work in a Lazy<Task>, which is kept only while the
 * state-access object allows changes. The work starts the first time the Lazy's value is read.
 * CancelAsync first blocks state changes, then signals the token and awaits every kept task. It
 * returns a disposable that resets the lists and the token and lifts the block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.Threading;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;

namespace JalleRio.Windows.Core.Utils
{
	public class LocalCancellationCoordinator : ILocalCancellationCoordinator
	{
		private readonly IThreadSafeAccess threadSafeStateAccess;

		private CancellationTokenSource cancellationTokenSource;
		private readonly List<Lazy<Task>> tasksToAwait;
		private readonly List<IDisposable> cancelActionRegistrations;

		public LocalCancellationCoordinator(IThreadSafeAccess threadSafeStateAccess, CancellationReason reason)
		{
			this.threadSafeStateAccess = threadSafeStateAccess;
			this.Reason = reason;
			this.cancellationTokenSource = new CancellationTokenSource();
			this.tasksToAwait = new List<Lazy<Task>>();
			this.cancelActionRegistrations = new List<IDisposable>();
		}

		public CancellationReason Reason { get; }

		public CancellationToken Token
		{
			get { return this.cancellationTokenSource.Token; }
		}

		public async Task ExecuteUntilCompletionOrCancellationAsync(Action<CancellationToken> action)
		{
			var awaitedTask = this.AddToAwaitableList(action);
			// A null result means the change was refused, so the action is never started.
			if (awaitedTask != null)
			{
				await awaitedTask.Value.IgnoreAllErrors();
			}
		}

		public async Task ExecuteUntilCompletionOrCancellationAsync(Func<CancellationToken, Task> taskFunc)
		{
			var awaitedTask = this.AddToAwaitableList(taskFunc);
			if (awaitedTask != null)
			{
				await awaitedTask.Value.IgnoreAllErrors();
			}
		}

		public virtual async Task<T> ExecuteUntilCompletionOrCancellationAsync<T>(Func<CancellationToken, Task<T>> taskFunc, T cancellationResult)
		{
			return await this.ExecuteUntilCompletionOrCancellationAsync(taskFunc, () =>
			{
				return cancellationResult;
			});
		}

		public virtual async Task<T> ExecuteUntilCompletionOrCancellationAsync<T>(Func<CancellationToken, Task<T>> taskFunc, Func<T> cancellationResult)
		{
			var awaitedTask = this.AddToAwaitableList(taskFunc);
			if (awaitedTask == null)
			{
				// The Lazy is discarded unread, so taskFunc never runs; for example, passing 0 as
				// the cancellation result yields 0 here.
				return cancellationResult == null ? default(T) : cancellationResult();
			}

			try
			{
				// Reading Value is what starts taskFunc; the cast holds because the Lazy wraps the
				// Task<T> it returned.
				return await (Task<T>)awaitedTask.Value;
			}
			catch (OperationCanceledException)
			{
				return cancellationResult == null ? default(T) : cancellationResult();
			}
		}

		public async Task<IDisposable> CancelAsync()
		{
			var cancelling = this.threadSafeStateAccess.ProhibitStateChange();
			this.cancellationTokenSource.Cancel();

			// Until the caller disposes this, the prohibition taken above stays in force, so the
			// lists and the token source keep their cancelled state.
			var release = Disposable.Create(() =>
			{
				this.tasksToAwait.Clear();
				this.cancellationTokenSource.Dispose();
				this.cancelActionRegistrations.DisposeAll();
				this.cancelActionRegistrations.Clear();
				this.cancellationTokenSource = new CancellationTokenSource();
				cancelling.Dispose();
			});

			try
			{
				// Reading Value also starts any task not yet started, which then sees an already
				// cancelled token.
				await Task.WhenAll(this.tasksToAwait.Select(x => x.Value))
					.IgnoreCancellationAndFailOnOtherErrors();
			}
			catch
			{
				// On a non-cancellation error the state is reset before rethrowing, so the block
				// on state changes is not left in place.
				release.Dispose();
				throw;
			}

			return release;
		}

		public virtual void Register(IDisposable disposable)
		{
			if (disposable == null)
			{
				throw new ArgumentNullException("disposable");
			}

			using (var stateChange = this.threadSafeStateAccess.RequestStateChange())
			{
				if (stateChange.CanChangeState)
				{
					// Disposal is deferred until the current token is cancelled.
					this.cancellationTokenSource.Token.Register(disposable.Dispose);
				}
				else
				{
					disposable.Dispose();
				}
			}
		}

		private Lazy<Task> AddToAwaitableList(Func<Task> taskFunc)
		{
			if (taskFunc == null)
			{
				throw new ArgumentNullException("taskFunc");
			}

			return this.AddToAwaitableList(new Lazy<Task>(() => taskFunc.Invoke()));
		}

		private Lazy<Task> AddToAwaitableList(Action<CancellationToken> action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			// Task.Run moves the synchronous action onto the thread pool, and the token is read
			// only when it runs.
			return this.AddToAwaitableList(new Lazy<Task>(() => Task.Run(new Action(() =>
			{
				action.Invoke(this.Token);
			}))));
		}

		private Lazy<Task> AddToAwaitableList(Func<CancellationToken, Task> taskFunc)
		{
			if (taskFunc == null)
			{
				throw new ArgumentNullException("taskFunc");
			}

			return this.AddToAwaitableList(new Lazy<Task>(() => taskFunc.Invoke(this.Token)));
		}

		public virtual Lazy<Task> AddToAwaitableList(Lazy<Task> taskContainer)
		{
			using (var stateChange = this.threadSafeStateAccess.RequestStateChange())
			{
				if (stateChange.CanChangeState)
				{
					this.tasksToAwait.Add(taskContainer);
					return taskContainer;
				}
				return null;
			}
		}
	}
}
