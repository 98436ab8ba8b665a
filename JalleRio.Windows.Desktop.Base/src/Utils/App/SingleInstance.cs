/*
 * Detects whether another copy of the application already holds a named mutex and, if so,
 * broadcasts a registered bring-to-front message. It can also pass a string to the running copy
 * through WM_COPYDATA, finding that copy's window first by title and then by process name.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Newtonsoft.Json;
using WPFLocalizeExtension.Extensions;

namespace JalleRio.Windows.Desktop.Utils.App
{
    public class SingleInstance : IDisposable
    {
        /// <summary>
        /// Sequential Unicode layout mirrors the Win32 COPYDATASTRUCT so it can be marshalled as
        /// the message's lParam.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class COPYDATASTRUCT
        {
            public IntPtr dwData = IntPtr.Zero;
            public int cbData;
            public string lpData;


            public COPYDATASTRUCT()
            {
            }

            /// <summary>
            /// The text gets a terminator added, and cbData counts UTF-16 bytes including it; for
            /// "ab", cbData is 6.
            /// </summary>
            public COPYDATASTRUCT(string Data)
            {
                lpData = Data + "\0";
                cbData = lpData.Length * sizeof(char);
            }
        }

        public const int WM_COPYDATA = 0x4A;
        public const int HWND_BROADCAST = 0xffff;
        /// <summary>
        /// Registering the same string gives the same message id in every process, so both
        /// instances agree on it.
        /// </summary>
        public static readonly int WM_BRINGTOFRONT = RegisterWindowMessage("WM_BRINGTOFRONT");


        private readonly Mutex mutex;
        private readonly string appTitle;

        public SingleInstance(string uniqueId, string appTitle)
        {
            this.appTitle = appTitle;
            // Only the process that creates the named mutex gets initial ownership; a later
            // instance opens the existing one without owning it.
            this.mutex = new Mutex(true, uniqueId);
        }

        public void Dispose()
        {
            try
            {
                mutex?.Dispose();
            }
            catch
            {
            }
        }

        [DllImport("User32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, COPYDATASTRUCT lParam);

        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lParam);

        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);

        public virtual bool CheckAndNotify()
        {
            try
            {
                // A mutex is reentrant, so the first instance, which owns it, passes this
                // zero-timeout wait, and the release undoes only that extra acquisition. A second
                // instance fails the wait while the first holds the mutex.
                if (mutex.WaitOne(0, true))
                {
                    mutex.ReleaseMutex();
                    return true;
                }

                SendMessage((IntPtr)HWND_BROADCAST, WM_BRINGTOFRONT, 0, new COPYDATASTRUCT());
                return false;
            }
            catch (AbandonedMutexException)
            {
                // An abandoned mutex means its last owner ended without releasing it; this
                // instance is then treated as the first.
                mutex.ReleaseMutex();
                return true;
            }
        }

        protected void SendStringDataToRunningInstance(string data)
        {
            try
            {
                var windowHandle = GetHWndOfExistingInstance();
                if (windowHandle == IntPtr.Zero)
                {
                    return;
                }

                // Nothing is sent when no running window is found, and any send failure is
                // ignored.
                SendMessage(windowHandle, WM_COPYDATA, 42, new COPYDATASTRUCT(data));
            }
            catch
            {
            }
        }

        private IntPtr GetHWndOfExistingInstance()
        {
            // Tries an exact window title match first, then the first other process with the same
            // name that has a nonzero main window handle.
            var hWnd = FindWindow(null, appTitle);

            if (hWnd.ToInt32() != 0)
            {
                return hWnd;
            }

            var currentProcess = Process.GetCurrentProcess();
            var processesOfThisType = Process.GetProcessesByName(currentProcess.ProcessName).Where(x => x.Id != currentProcess.Id);
            foreach (var process in processesOfThisType)
            {
                try
                {
                    hWnd = process.MainWindowHandle;
                    if (hWnd.ToInt32() != 0)
                    {
                        return hWnd;
                    }
                }
                catch
                {
                }
            }
            return IntPtr.Zero;
        }
    }
}
