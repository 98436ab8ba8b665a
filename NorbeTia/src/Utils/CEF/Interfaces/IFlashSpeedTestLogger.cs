/*
 * Logs an fps test result for a process and an Oid, and reports whether it was logged.
 */
using JalleRio.Windows.Common.Models;

namespace NorbeTia.Utils.Cef.Interfaces
{
    public interface IFlashSpeedTestLogger
    {
        bool LogFpsResult(string processId, Oid oid, string fpsTestResult);
    }
}
