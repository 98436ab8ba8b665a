/*
 * Host object that scripts see as console; log and debug both send prefixed text to the debug
 * output.
 */
using System.Diagnostics;

namespace JalleRio.Windows.PdomIntegration
{
    public class ClearScriptLogger
    {
        public void log(string message) { debug(message); }

        public void debug(string message) { Debug.WriteLine("JS console: " + message); }
    }
}
