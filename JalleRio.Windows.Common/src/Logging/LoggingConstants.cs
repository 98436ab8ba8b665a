namespace JalleRio.Windows.Common.Logging
{
    /// <summary>
    ///     Defines the logging specific constants.
    /// </summary>
    public class LoggingConstants
    {
        /// <summary>
        /// Shared placeholder value for log fields that have nothing to report.
        /// </summary>
        public const string None = "none";

        /// <summary>
        ///     Maximum allowed value length  of <see cref="LogFieldValueAttribute" />.
        /// </summary>
        public const int LogFieldValueMaxLength = 256;

        /// <summary>
        ///     Maximum allowed value length  in bytes of Diagnostics logging.
        /// </summary>
        public const int LogFieldDiagnosticsLogValueMaxLength = 5096;

        /// <summary>
        /// Separator placed between joined entries when several values go into one log field.
        /// </summary>
        public const string LogEntrySeparator = ", ";
    }
}
