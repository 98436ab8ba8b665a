/*
 * Start and Stop bracket the handler's work, and SendLogs returns a Task so callers can wait for a
 * send to finish.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    [InheritedExport]
    public interface IHsLoggerHandler
    {
        void Start();
        Task SendLogs();
        void Stop();
    }
}
