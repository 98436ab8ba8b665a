/*
 * Builds log entries as dictionaries of key to value. LogEntryBase owns the dictionary and the set
 * of keys claimed by overriding fields, and the base constructor creates both before any derived
 * constructor calls AddFields. AddField rejects a key already present, while AddFields skips
 * fields whose key was claimed by an overriding field. LegacyLogEntry and LogEntry add fixed keys,
 * writing "none" for a missing or invalid id.
 */
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Windows.Logging.Models
{
    public class LegacyLogEntry : LogEntryBase
    {
        /// <summary>
        /// An empty or null oid is written as "none"; sourceField is added last, so if its key is
        /// lorvino_id or data, AddField throws ArgumentException.
        /// </summary>
        public LegacyLogEntry(ILogField sourceField, string oid, string encodedData)
        {
            AddFields(
                new LogField("lorvino_id", string.IsNullOrEmpty(oid) ? "none" : oid),
                new LogField("data", encodedData),
                sourceField);
        }

        public LegacyLogEntry(ILogField sourceField, string encodedData)
        {
            AddFields(
                new LogField("lorvino_id", "none"),
                new LogField("data", encodedData),
                sourceField);
        }
    }

    public class LogEntry : LogEntryBase
    {
        public LogEntry()
        {
        }

        internal LogEntry(ActionLogFieldValues actionFieldValue, ObjectLogFieldValues objectFieldValue, TriggerLogFieldValues triggerFieldValue)
        {
            AddFields(
                new EnumLogField("_action", actionFieldValue),
                new EnumLogField("object", objectFieldValue),
                new EnumLogField("trigger", triggerFieldValue)
            );
        }

        /// <summary>
        /// An id whose IsValid returns false is written as "none" rather than its Value.
        /// </summary>
        public LogEntry(ActionLogFieldValues actionFieldValue, ObjectLogFieldValues objectFieldValue, TriggerLogFieldValues triggerFieldValue, Lid lid, Oid oid)
        {
            AddFields(
                new EnumLogField("_action", actionFieldValue),
                new EnumLogField("object", objectFieldValue),
                new EnumLogField("trigger", triggerFieldValue),
                new LogField("lorvino_local_id", lid.IsValid() ? lid.Value : ("none")),
                new LogField("lorvino_oid", oid.IsValid() ? oid.Value : ("none"))
            );
        }
    }

    public abstract class LogEntryBase : ILogEntry
    {
        public IDictionary<string, object> LogFields { get; private set; }
        /// <summary>
        /// Keys added by fields with IsOverridingAllowed; once a key is here, later AddFields calls
        /// drop fields with that key.
        /// </summary>
        public HashSet<string> overridenField;

        public LogEntryBase()
        {
            LogFields = new Dictionary<string, object>();
            overridenField = new HashSet<string>();
        }

        /// <summary>
        /// Example: AddField(new LogField("data", "x", true)) followed by AddFields(new
        /// LogField("data", "y")) leaves "x", because "data" is in overridenField and the second
        /// field is skipped instead of throwing.
        /// </summary>
        public void AddFields(params ILogField[] additionalLogFields)
        {
            foreach (var logField in additionalLogFields)
            {
                if (!overridenField.Contains(logField.Key))
                {
                    AddField(logField);
                }
            }
        }

        /// <summary>
        /// Null fields are ignored. A repeated key throws even when the existing field allowed
        /// overriding, so only AddFields gives the skip behaviour.
        /// </summary>
        public void AddField(ILogField field)
        {
            if (field == null)
            {
                return;
            }

            if (LogFields.ContainsKey(field.Key))
            {
                throw new ArgumentException(string.Format("LogField with the same key ({0}) is present in the Dictionary", field.Key));
            }

            if (field.IsOverridingAllowed)
            {
                overridenField.Add(field.Key);
            }

            LogFields[field.Key] = field.Value;
        }

        /// <summary>
        /// Entries are equal only with the same runtime type and the same keys holding values equal
        /// under object.Equals; the overriding set is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            var other = (LogEntryBase)obj;

            return LogFields.Keys.Count == other.LogFields.Keys.Count &&
                LogFields.Keys.All(k => other.LogFields.ContainsKey(k) && object.Equals(other.LogFields[k], LogFields[k]));
        }

        public override int GetHashCode()
        {
            return LogFields.GetHashCode();
        }
    }
}
