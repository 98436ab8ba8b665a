/*
 * Turns typed values into the concrete log field and entry classes, so callers work only with
 * ILogField and ILogEntry. Overload resolution picks the class: string, enum, bool, int and double
 * each map to their own field type. The legacy entry methods reuse the enum overload to build
 * their source field.
 */
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using LogFields = JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Logging.Models;

namespace JalleRio.Windows.Logging
{
    public class LogObjectFactory : ILogObjectFactory
    {
        /// <summary>
        /// lid and oid are optional and passed through to the entry unchanged.
        /// </summary>
        public ILogEntry CreateLogEntry(LogFields.ActionLogFieldValues actionFieldValue, LogFields.ObjectLogFieldValues objectFieldValue, LogFields.TriggerLogFieldValues triggerFieldValue, Lid lid = null, Oid oid = null)
        {
            return new LogEntry(actionFieldValue, objectFieldValue, triggerFieldValue, lid, oid);
        }

        public ILogField CreateLogField(string key, string value)
        {
            return new LogField(key, value);
        }

        /// <summary>
        /// An enum argument boxes to System.Enum and lands here, because an enum has no implicit
        /// conversion to int.
        /// </summary>
        public ILogField CreateLogField(string key, System.Enum value)
        {
            return new EnumLogField(key, value);
        }

        public ILogField CreateLogField(string key, bool value)
        {
            return new BoolLogField(key, value);
        }

        public ILogField CreateLogField(string key, int value)
        {
            return new IntLogField(key, value);
        }

        /// <summary>
        /// A float argument widens to this overload, while an int argument stays with the int one.
        /// </summary>
        public ILogField CreateLogField(string key, double value)
        {
            return new DoubleLogField(key, value);
        }

        /// <summary>
        /// The source enum becomes a "source" field through its log value attribute, or its number
        /// if it has none.
        /// </summary>
        public ILogEntry CreateLegacyLogEntry(LogFields.LegacySourceFieldValues source, string oid, string encodedData)
        {
            // source is a LegacySourceFieldValues enum, so this call binds to the Enum overload.
            return new LegacyLogEntry(CreateLogField("source", source), oid, encodedData);
        }

        public ILogEntry CreateLegacyLogEntry(LogFields.LegacySourceFieldValues source, string encodedData)
        {
            return new LegacyLogEntry(CreateLogField("source", source), encodedData);
        }
    }
}
