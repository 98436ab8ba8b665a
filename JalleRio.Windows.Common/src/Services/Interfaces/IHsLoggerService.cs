/*
 * MEF contract for sending logs, either as a JSON batch tagged with a LogType or as a single
 * legacy entry of string pairs. Each call reports success as a bool.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;
    using Logging;

    [InheritedExport]
    public interface IHsLoggerService
    {
        Task<bool> SendLogAsync(string logBatchJson, LogType logType);

        Task<bool> SendLegacyLogAsync(IDictionary<string, string> logEntry);
    }
}
