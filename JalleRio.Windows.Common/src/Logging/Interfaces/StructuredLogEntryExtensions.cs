/*
 * Fluent helpers for building and emitting structured log entries. Each With method adds one field
 * through AddField and returns the entry AddField gives back, so calls chain. The conditional
 * variants return the entry unchanged when the value is null, the condition is false or the code
 * is blank. LogWithStatus and LogError end a chain: they stamp a status or error code, then emit
 * through Log or LogError. WithExceptionInformationIfNotNull builds type, message and stack-trace
 * text from an exception and its first-level inner exceptions. It also adds an HTTP status code or
 * a no-space flag when the exception shows one.
 */
using System;
using System.Text;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Common.Logging.Interfaces
{
    /// <summary>
    ///     Defines the extensions of <see cref="IStructuredLogEntry" />.
    /// </summary>
    public static class StructuredLogEntryExtensions
    {
        /// <summary>
        /// Maps true to Successful and false to Failed and defers to the status overload, so a
        /// false call is emitted on the error path.
        /// </summary>
        public static void LogWithStatus(this IStructuredLogEntry logEntry, bool isSuccessful)
        {
            logEntry.LogWithStatus(isSuccessful ? StatusLogFieldValues.Successful : StatusLogFieldValues.Failed);
        }

        public static void LogWithStatus(this IStructuredLogEntry logEntry, StatusLogFieldValues status)
        {
            // The entry that AddField returns is the one kept and logged, so the status field is
            // present whether AddField changes this entry or hands back another.
            logEntry = logEntry.AddField(LogFieldKeys.Status, status);

            // Failed is the only status sent through LogError; Successful and every other value go
            // through Log.
            if (status == StatusLogFieldValues.Failed)
            {
                logEntry.LogError();
            }
            else
            {
                logEntry.Log();
            }
        }

        /// <summary>
        ///  use in critical cases where we clearly have to log an error, status: failed is not enough.
        /// </summary>
        public static void LogError(this IStructuredLogEntry logEntry, string errorCode = null)
        {
            // Only null skips the code; an empty or whitespace string is still added as the error
            // code, whereas WithConditionalErrorCode would skip it.
            if (errorCode != null)
            {
                logEntry = logEntry.WithErrorCode(errorCode);
            }

            logEntry.LogError();
        }

        // Use the WithLorvinoIds() extension instead of the WithField() method for the lorvino ids.
        // These fields have to be identical in regular and error logs.
        public static IStructuredLogEntry WithLorvinoIds(this IStructuredLogEntry logEntry, Oid oid, Lid lid)
        {
            // Both keys are added on every call; a null oid or lid reaches AddField as a null
            // value through the null-conditional instead of throwing.
            logEntry = logEntry.AddField(LogFieldKeys.LorvinoLocalId, lid?.Value);
            return logEntry.AddField(LogFieldKeys.LorvinoOid, oid?.Value);
        }

        /// <summary>
        /// These WithField overloads forward unchanged to the AddField overload for the value's
        /// type, passing allowsOverriding through as given.
        /// </summary>
        public static IStructuredLogEntry WithField(this IStructuredLogEntry logEntry, string key, string value, bool allowsOverriding = false)
        {
            return logEntry.AddField(key, value, allowsOverriding);
        }

        public static IStructuredLogEntry WithField(this IStructuredLogEntry logEntry, string key, Enum value, bool allowsOverriding = false)
        {
            return logEntry.AddField(key, value, allowsOverriding);
        }

        public static IStructuredLogEntry WithField(this IStructuredLogEntry logEntry, string key, bool value, bool allowsOverriding = false)
        {
            return logEntry.AddField(key, value, allowsOverriding);
        }

        public static IStructuredLogEntry WithField(this IStructuredLogEntry logEntry, string key, int value, bool allowsOverriding = false)
        {
            return logEntry.AddField(key, value, allowsOverriding);
        }

        public static IStructuredLogEntry WithField(this IStructuredLogEntry logEntry, string key, double value,
            bool allowsOverriding = false)
        {
            return logEntry.AddField(key, value, allowsOverriding);
        }

        public static IStructuredLogEntry WithFeatureIfNotExists(this IStructuredLogEntry logEntry, FeatureLogFieldValues feature)
        {
            // An existing Feature field is kept: feature is added only when HasField reports none,
            // so the first feature set on an entry wins.
            return logEntry.HasField(LogFieldKeys.Feature) ? logEntry : logEntry.WithFeature(feature);
        }

        public static IStructuredLogEntry WithDebugField(this IStructuredLogEntry logEntry)
        {
            // Sets the key "_type" to the fixed text "debug".
            return logEntry.AddField(LogFieldKeys.DebugType, "debug");
        }

        /// <summary>
        ///     If <paramref name="errorCode" /> is not null or whitespace, it will add it to the <paramref name="logEntry" />;
        ///     otherwise it won't do anything.
        /// </summary>
        /// <param name="logEntry">The log entry.</param>
        /// <param name="errorCode">The string value for LogFields errorcode associated with LogFieldValues.ErrorMessageValues.</param>
        /// <returns>The same <paramref name="logEntry" />.</returns>
        public static IStructuredLogEntry WithConditionalErrorCode(this IStructuredLogEntry logEntry, string errorCode)
        {
            // Example: null, "" and "   " return the entry as given, while a code such as
            // "timeout" is added through WithErrorCode.
            return string.IsNullOrWhiteSpace(errorCode) ? logEntry : logEntry.WithErrorCode(errorCode);
        }

        public static IStructuredLogEntry WithErrorCode(this IStructuredLogEntry logEntry, string errorCode)
        {
            return logEntry.AddField(LogFieldKeys.ErrorCode, errorCode);
        }

        public static IStructuredLogEntry WithErrorCode(this IStructuredLogEntry logEntry, ErrorLogFieldValues errorCode)
        {
            return logEntry.AddField(LogFieldKeys.ErrorCode, errorCode);
        }

        /// <summary>
        /// Adds the code only when the status is Failed and the code is not None; in every other
        /// case the entry is returned unchanged.
        /// </summary>
        public static IStructuredLogEntry WithErrorCodeIfAny(this IStructuredLogEntry logEntry, StatusLogFieldValues status, ErrorLogFieldValues errorCode)
        {
            return status == StatusLogFieldValues.Failed && errorCode != ErrorLogFieldValues.None
                ? logEntry.WithErrorCode(errorCode)
                : logEntry;
        }

        public static IStructuredLogEntry WithErrorMessage(this IStructuredLogEntry logEntry, string errorMessage)
        {
            return logEntry.AddField(LogFieldKeys.ErrorMessage, errorMessage);
        }

        public static IStructuredLogEntry WithFeature(this IStructuredLogEntry logEntry, FeatureLogFieldValues feature)
        {
            return logEntry.AddField(LogFieldKeys.Feature, feature);
        }

        public static IStructuredLogEntry WithConditionalField<T>(this IStructuredLogEntry logEntry, string key, T? value, bool allowsOverriding = false) where T : struct
        {
            // Non-null values are stored as their ToString text, so any nullable struct can be
            // logged; culture-sensitive types format with the current culture, for example 2.5 may
            // become "2,5".
            return value.HasValue ? logEntry.AddField(key, value.Value.ToString(), allowsOverriding): logEntry;
        }

        public static IStructuredLogEntry WithConditionalStringField(this IStructuredLogEntry logEntry, string key, string value, bool allowsOverriding = false)
        {
            // Only null is skipped; empty and whitespace strings are still added.
            return value != null ? logEntry.AddField(key, value, allowsOverriding) : logEntry;
        }

        /// <summary>
        /// Unlike WithConditionalField, this and the bool and double variants pass the unwrapped
        /// value to the typed AddField overload instead of its text.
        /// </summary>
        public static IStructuredLogEntry WithConditionalIntField(this IStructuredLogEntry logEntry, string key, int? value, bool allowsOverriding = false)
        {
            return value.HasValue ? logEntry.AddField(key, value.Value, allowsOverriding) : logEntry;
        }

        public static IStructuredLogEntry WithConditionalBoolField(this IStructuredLogEntry logEntry, string key, bool? value, bool allowsOverriding = false)
        {
            return value.HasValue ? logEntry.AddField(key, value.Value, allowsOverriding) : logEntry;
        }

        public static IStructuredLogEntry WithConditionalDoubleField(this IStructuredLogEntry logEntry, string key, double? value, bool allowsOverriding = false)
        {
            return value.HasValue ? logEntry.AddField(key, value.Value, allowsOverriding) : logEntry;
        }

        public static IStructuredLogEntry WithFieldIf<T>(this IStructuredLogEntry logEntry, bool condition, string key, T value, bool allowsOverriding = false)
        {
            // value is read only when condition is true, and then it must be non-null because its
            // ToString is called.
            return condition ? logEntry.AddField(key, value.ToString(), allowsOverriding) : logEntry;
        }

        public static IStructuredLogEntry WithEnumFieldIf(this IStructuredLogEntry logEntry, bool condition, string key, Enum value, bool allowsOverriding = false)
        {
            // The enum reaches AddField as an Enum rather than as the ToString text that
            // WithFieldIf would use.
            return condition ? logEntry.AddField(key, value, allowsOverriding) : logEntry;
        }

        public static IStructuredLogEntry WithExceptionInformationIfNotNull(this IStructuredLogEntry logEntry, Exception exception)
        {
            // A null exception adds no fields and the entry comes back as given.
            if (exception != null)
            {
                var exceptionType = GetExceptionTypeWithInnerException(exception);
                var exceptionMessage = GetExceptionMessageWithInnerException(exception);
                var stackTrace = GetExceptionStackTraceWithInnerExceptions(exception);
                // Null unless the exception or its direct inner exception carries an HTTP status;
                // a null leaves the httpstatuscode field out.
                var httpStatusCode = GetHttpStatusCodeIfEnsureSuccessStatusCodeException(exception);
                // Null for exceptions that are not IO exceptions, so is_no_space_available is left
                // out rather than logged as false.
                var isNoSpaceAvailableException = GetIsNoSpaceAvailableException(exception);

                // Type, message and stack trace are always added; the two conditional fields are
                // added only when their values were found.
                logEntry.AddField(LogFieldKeys.ExceptionType, exceptionType)
                        .AddField(LogFieldKeys.ExceptionMessage, exceptionMessage)
                        .AddField(LogFieldKeys.StackTrace, stackTrace)
                        .WithConditionalIntField(LogFieldKeys.HttpStatusCode, httpStatusCode)
                        .WithConditionalBoolField(LogFieldKeys.IsNoSpaceAvailable, isNoSpaceAvailableException);
            }

            return logEntry;
        }

        /// <summary>
        /// Example: an InvalidOperationException wrapping a TimeoutException gives
        /// "System.InvalidOperationException [InnerException: System.TimeoutException]"; deeper
        /// inner exceptions are not included.
        /// </summary>
        private static string GetExceptionTypeWithInnerException(Exception exception)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(exception.GetType().FullName);

            if (exception.InnerException != null)
            {
                stringBuilder.Append($" [InnerException: {exception.InnerException.GetType().FullName}]");
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Same shape as the type text: the outer message, then only the first-level inner message
        /// in brackets.
        /// </summary>
        private static string GetExceptionMessageWithInnerException(Exception exception)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(exception.Message);

            if (exception.InnerException != null)
            {
                stringBuilder.Append($" [InnerException: {exception.InnerException.Message}]");
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Unlike the type and message helpers, this ignores InnerException. For an
        /// AggregateException it appends every entry of InnerExceptions as "[FullTypeName]"
        /// followed by that entry's stack trace, with no separator between parts. A null
        /// StackTrace, as on an exception never thrown, appends nothing.
        /// </summary>
        private static string GetExceptionStackTraceWithInnerExceptions(Exception exception)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(exception.StackTrace);

            var aggregateException = exception as AggregateException;
            if (aggregateException != null)
            {
                foreach (var innerException in aggregateException.InnerExceptions)
                {
                    stringBuilder.Append($"[{innerException.GetType().FullName}]");
                    stringBuilder.Append(innerException.StackTrace);
                }
            }

            return stringBuilder.ToString();
        }

        private static int? GetHttpStatusCodeIfEnsureSuccessStatusCodeException(Exception ex)
        {
            int? httpStatusCode = null;

            // Looks only at the exception and its InnerException; for an AggregateException that
            // means just the first inner exception, and deeper nesting is not searched.
            var ensureSuccessStatusCodeException = (ex as EnsureSuccessStatusCodeException) ?? (ex.InnerException as EnsureSuccessStatusCodeException);
            if (ensureSuccessStatusCodeException != null)
            {
                // The status code is cast to int, so the field holds the numeric code, such as
                // 404.
                httpStatusCode = (int)ensureSuccessStatusCodeException.StatusCode;
            }

            return httpStatusCode;
        }

        private static bool? GetIsNoSpaceAvailableException(Exception exception)
        {
            bool? isNoSpaceAvailableException = null;

            // Same one-level lookup as the HTTP case, applied to IOException.
            var ioException = (exception as System.IO.IOException) ?? (exception.InnerException as System.IO.IOException);
            if (ioException != null)
            {
                // The flag holds whatever the IsNoAvailableSpace extension reports, true or false,
                // for the IO exception found.
                isNoSpaceAvailableException = ioException.IsNoAvailableSpace();
            }

            return isNoSpaceAvailableException;
        }
    }
}
