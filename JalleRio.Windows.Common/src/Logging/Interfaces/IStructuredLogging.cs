/*
 * MEF-exported entry point that starts a structured log entry from action, object and trigger
 * values.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Common.Logging.Interfaces
{

    [InheritedExport]
    public interface IStructuredLogging
    {
        IStructuredLogEntry CreateLogEntry(ActionLogFieldValues action, ObjectLogFieldValues @object, TriggerLogFieldValues trigger);
    }
}
