/*
 * MEF-exported factory for log entries and log fields. It builds structured entries from action,
 * object and trigger values, typed fields from key-value pairs, and legacy entries from a source
 * and encoded data.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Logging.Interfaces
{
    [InheritedExport]
    public interface ILogObjectFactory
    {
        //Called for every log that happens in structured or glass box scenario.
        ILogEntry CreateLogEntry(ActionLogFieldValues actionFieldValue,
            ObjectLogFieldValues objectFieldValue,
            TriggerLogFieldValues triggerFieldValue,
            Lid lid = null,
            Oid oid = null);

        /// <summary>
        /// The overloads cover string, enum, bool, int and double values, so each field keeps its
        /// value type.
        /// </summary>
        ILogField CreateLogField(string key, string value);
		ILogField CreateLogField(string key, System.Enum value);
		ILogField CreateLogField(string key, bool value);
		ILogField CreateLogField(string key, int value);
		ILogField CreateLogField(string key, double value);

        ILogEntry CreateLegacyLogEntry(LegacySourceFieldValues source, string oid, string encodedData);

        /// <summary>
        /// Same as the overload above but without an oid.
        /// </summary>
        ILogEntry CreateLegacyLogEntry(LegacySourceFieldValues source, string encodedData);
    }
}
