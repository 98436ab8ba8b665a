/*
 * Keeps this console process running while any process with the given name exists. A background
 * task checks every half second and sets a shared event once none is found, and Main exits after
 * that event fires.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Windows.Desktop.Cef.Console
{
    class Program
    {
        static ManualResetEvent canExit = new ManualResetEvent(false);

        static void Main(string[] args)
        {
            // Any argument count other than one exits at once.
            if (args.Length != 1)
            {
                return;
            }

            var parentProcessName = args[0];

            Task.Run(async () =>
            {
                while (true)
                {
                    // Lookup errors are swallowed, so polling continues.
                    try
                    {
                        if (Process.GetProcessesByName(parentProcessName).Length == 0)
                        {
                            canExit.Set();
                        }
                    }
                    catch
                    {

                    }

                    await Task.Delay(500);
                }
            });

            canExit.WaitOne();
        }
    }
}
