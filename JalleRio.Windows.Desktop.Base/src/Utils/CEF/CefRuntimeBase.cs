/*
 * Base for the CEF runtime wrapper: subclasses supply Initialize, and shutdown goes through a
 * process-wide flag so CefRuntime.Shutdown runs at most once.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF
{
    using System.Threading;
    using Xilium.CefGlue;
    using JalleRio.Windows.Core.Interfaces.Platform;

    public abstract class CefRuntimeBase : ICefRuntime
    {
        private const int CefShutDownStarted = 1;
        private const int CefRunning = 0;

        /// <summary>
        /// Static and never reset, so it is shared by every instance.
        /// </summary>
        private static int ShutDownState = CefRunning;

        public abstract void Initialize();

        public void ShutDownExclusively()
        {
            // The atomic swap lets only the first caller on any thread see CefRunning.
            var previousState = Interlocked.Exchange(ref ShutDownState, CefShutDownStarted);
            if (previousState == CefRunning)
            {
                this.ShutdownCef();
            }
        }

        public virtual void ShutdownCef()
        {
            CefRuntime.Shutdown();
        }
    }
}
