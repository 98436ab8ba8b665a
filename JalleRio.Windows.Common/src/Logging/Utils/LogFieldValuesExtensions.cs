/*
 * Converts log-field enum values to their logged strings by reading each member's
 * LogFieldValueAttribute, and maps a connectivity bool onto the Online or Offline network value.
 */
namespace JalleRio.Windows.Common.Logging.Utils
{
    using Models.LogFields;
    using JalleRio.Windows.Common.Utils;

    /// <summary>
    ///     Extensions methods for log field value enums.
    /// </summary>
    public static class LogFieldValuesExtensions
    {
        public static string ToLogValue(this System.Enum logFieldValue)
        {
            return EnumHelpers.GetAttribute<LogFieldValueAttribute>(logFieldValue).Value;
        }

        public static string ToNetworkConnectionString(this bool networkConnectionStatus)
        {
            // true gives Online's logged string and false gives Offline's.
            return networkConnectionStatus ? NetworkConnectionLogFieldValues.Online.ToLogValue() : NetworkConnectionLogFieldValues.Offline.ToLogValue();
        }
    }
}
