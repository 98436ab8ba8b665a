/*
 * Log field whose value is the text chosen for an enum member; a null or empty key throws
 * ArgumentNullException.
 */
using System;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Logging.Models
{
    public struct EnumLogField : ILogField
    {
        public EnumLogField(string key, Enum value, bool allowsOverriding = false)
        {
            if (string.IsNullOrEmpty(key)) throw new ArgumentNullException(nameof(key));

            this.Key = key;
            this.Value = GetLogFieldValue(value);
            this.IsOverridingAllowed = allowsOverriding;
        }

        public string Key { get; }

        public object Value { get; }

        public bool IsOverridingAllowed { get; }

        /// <summary>
        /// A LogFieldValueAttribute on the member supplies the text. Otherwise the integer value is
        /// used, so a member with value 3 and no attribute logs "3".
        /// </summary>
        private static string GetLogFieldValue(Enum enumValue)
        {
            var attribute = EnumHelpers.GetAttribute<LogFieldValueAttribute>(enumValue);
            return attribute == null ? Convert.ToInt32(enumValue).ToString() : attribute.Value;
        }
    }
}
