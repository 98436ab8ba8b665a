/*
 * Sends structured log entries that each combine action, object and trigger field values and are
 * tagged with a descriptor's ids. The injected logger is stored once and used for every call.
 */
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    /// <summary>
    /// Log is virtual, so a subclass can change how entries are built or sent.
    /// </summary>
    public class LoggingFunctionalityBase : ILoggingFunctionality
    {
        private readonly IStructuredLogging _structuredLogging;

        public LoggingFunctionalityBase(IStructuredLogging structuredLogging)
        {
            _structuredLogging = structuredLogging;
        }

        /// <summary>
        /// Each entry carries the action, object and trigger, tagged with the ids of the given
        /// descriptor.
        /// </summary>
        public virtual void Log(
            ActionLogFieldValues action,
            ObjectLogFieldValues obj,
            TriggerLogFieldValues trigger,
            LorvinoDescriptor descriptor)
        {
            // The entry is created from the three field sets, then tagged with the descriptor's
            // ids, then written by the final Log call.
            _structuredLogging.Create(action, obj, trigger).WithLorvinoIds(descriptor).Log();
        }
    }
}
