// Stand-in for the Caliburn.Micro library (3.x API), written from the project's callers: see README.md.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    /// <summary>
    /// Runs actions on the application's UI thread. Without a WPF application (or without WPF at
    /// all, as under Mono) the action runs inline on the calling thread.
    /// </summary>
    public static class Execute
    {
        private static bool isWpfMissing;

        /// <summary>
        /// Runs the action on the UI thread and waits for it.
        /// </summary>
        public static void OnUIThread(Action action)
        {
            var dispatcher = GetDispatcher();
            if (dispatcher == null)
            {
                action();
                return;
            }
            Invoke(dispatcher, action);
        }

        /// <summary>
        /// Queues the action on the UI thread; the task completes once it has run.
        /// </summary>
        public static Task OnUIThreadAsync(Action action)
        {
            var dispatcher = GetDispatcher();
            if (dispatcher != null)
            {
                return InvokeAsync(dispatcher, action);
            }

            try
            {
                action();
                return Task.FromResult(true);
            }
            catch (Exception ex)
            {
                var failed = new TaskCompletionSource<bool>();
                failed.SetException(ex);
                return failed.Task;
            }
        }

        private static object GetDispatcher()
        {
            if (isWpfMissing)
            {
                return null;
            }
            try
            {
                return CurrentDispatcher();
            }
            catch (Exception)
            {
                isWpfMissing = true;
                return null;
            }
        }

        // WPF types are touched only in these methods, so a runtime without WPF fails in
        // CurrentDispatcher alone, where the failure is caught.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static object CurrentDispatcher()
        {
            return Application.Current?.Dispatcher;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Invoke(object dispatcher, Action action)
        {
            var uiDispatcher = (Dispatcher)dispatcher;
            if (uiDispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                uiDispatcher.Invoke(action);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Task InvokeAsync(object dispatcher, Action action)
        {
            return ((Dispatcher)dispatcher).InvokeAsync(action).Task;
        }
    }
}
