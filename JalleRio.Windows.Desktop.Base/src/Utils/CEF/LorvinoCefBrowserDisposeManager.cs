/*
 * Disposes a CEF browser at most once, and only after its request handler has stopped processing.
 * StartDisposing atomically claims the single dispose slot and then hands off to
 * PerformDisposeAfterRequestHandlingStops. That method signals the handler that disposal is wanted
 * and polls it on the UI scheduler every 200 ms. On the first tick where the handler is idle, it
 * runs the supplied dispose action and ends the polling.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;

namespace JalleRio.Windows.Desktop.Utils.CEF
{
	/// <summary>
	/// Tries to handle the memory leaks in CefForm.
	/// </summary>
	public class LorvinoCefBrowserDisposeManager
	{
		private const int NotDisposing = 0;
		private const int StartedDisposing = 1;

		/// <summary>
		/// Holds NotDisposing or StartedDisposing and is swapped atomically, so two concurrent
		/// callers cannot both start disposal.
		/// </summary>
		private int disposing;
		private readonly ISchedulerHelper schedulerhelper;

		public LorvinoCefBrowserDisposeManager(ICefRequestHandler requestHandler,ISchedulerHelper schedulerhelper)
		{
			RequestHandler = requestHandler;
			this.schedulerhelper = schedulerhelper;
			disposing = NotDisposing;
		}

		public ICefRequestHandler RequestHandler { get; private set; }

		/// <summary>
		/// Handles the browser closing in order to avoid:
		/// https://github.com/cefsharp/CefSharp/issues/424
		/// https://github.com/cefsharp/CefSharp/issues/501
		/// </summary>
		/// <param name="browserDispose">Something like this: () => browser.Dispose()</param>
		public virtual void StartDisposing(Action browserDispose)
		{
			if (!CheckIfNotDisposing()) return;

			PerformDisposeAfterRequestHandlingStops(browserDispose);
		}

		protected bool CheckIfNotDisposing()
		{
			// Exchange writes StartedDisposing and returns the old value, so only the first caller
			// sees 0 and gets true.
			return Interlocked.Exchange(ref disposing, StartedDisposing) == NotDisposing;
		}

		public void PerformDisposeAfterRequestHandlingStops(Action browserDispose)
		{
			RequestHandler.SignalDisposeRequested();

			//https://social.msdn.microsoft.com/Forums/en-US/607d7e53-765a-4b0e-baf2-08efb4aef05c/cefsharp-application-crashes-on-exit-with-a-fault-within-ntdllpdb?forum=csharpgeneral
			IDisposable timer = null;

			// The first tick fires at once (TimeSpan.Zero), then every 200 ms. The subscription
			// handle kept here is what stops the polling later.
			timer = Observable
				.Timer(TimeSpan.Zero, TimeSpan.FromMilliseconds(200), schedulerhelper.UIScheduler)
				.Subscribe(_ =>
				{
					if (RequestHandler.IsProcessing) return;
					try
					{
						browserDispose();
					}
					catch (Exception) // Possibly managed to dispose during processing
					{
					}

					// Reached only on a tick where the handler was idle; disposing the
					// subscription stops further ticks, so the dispose action runs once from this
					// timer.
					timer.Dispose();
				});
		}
	}
}
