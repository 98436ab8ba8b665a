/*
 * Extension methods that fill log entries with fields built by an ILogObjectFactory: status,
 * process id, error code and message, HTTP status and exception details. A structured-entry
 * overload adds the same exception fields directly and returns the entry for chaining.
 * TruncateLongerLogFieldValues shortens oversized values once fields are added.
 */
using System;
using System.Text;
using System.Net;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Common.Logging.Utils
{
	public static class LogEntryExtensions
	{
		/// <summary>
		/// Defers field creation to the private helper, so a null entry means the factory is never
		/// called.
		/// </summary>
		public static void AddField(this ILogEntry logEntry, ILogObjectFactory logObjectFactory, string key, string value)
		{
			AddField(logEntry, () => logObjectFactory.CreateLogField(key, value));
		}

		public static void AddField(this ILogEntry logEntry, ILogObjectFactory logObjectFactory, string key, Enum value)
		{
			AddField(logEntry, () => logObjectFactory.CreateLogField(key, value));
		}

		/// <summary>
		/// Does nothing when the entry or delegate is null or the factory returns no field.
		/// </summary>
		private static void AddField(this ILogEntry logEntry, Func<ILogField> createLogField)
		{
			if (logEntry == null || createLogField == null) { return; }

			var logField = createLogField();
			if (logField == null) { return; }

			logEntry.AddField(logField);
		}

		/// <summary>
		/// Unlike the string and Enum overloads above, this does no null checks.
		/// </summary>
		public static void AddStatus(this ILogEntry logEntry, StatusLogFieldValues statusValue, ILogObjectFactory logObjectFactory)
		{
			logEntry.AddField(logObjectFactory.CreateLogField("status", statusValue));
		}

		public static void AddProcessId(this ILogEntry logEntry, string processId, ILogObjectFactory logObjectFactory)
		{
			logEntry.AddField(logObjectFactory.CreateLogField("process_id", processId));
		}

		/// <summary>
		/// The error code is logged only for a Failed status with a real code, but any non-empty
		/// custom message is logged whatever the status, so a Succeeded entry with message "x"
		/// still gets "errormessage".
		/// </summary>
		public static void AddErrorInfoBasedOnStatus(this ILogEntry logEntry, StatusLogFieldValues statusValue,
			ErrorLogFieldValues errorValue, string customErrorMessage, ILogObjectFactory logObjectFactory)
		{
			if (statusValue == StatusLogFieldValues.Failed && errorValue != ErrorLogFieldValues.None)
			{
				logEntry.AddField(logObjectFactory.CreateLogField("errorcode", errorValue));
			}
			if (!string.IsNullOrEmpty(customErrorMessage))
			{
				logEntry.AddField(logObjectFactory.CreateLogField("errormessage", customErrorMessage));
			}
		}

		/// <summary>
		/// ToCodeString produces the text; the field is added only when that text is non-empty.
		/// </summary>
		public static void AddHttpStatusCodeToLogEntry(this ILogEntry logEntry, HttpStatusCode? httpStatusCode, ILogObjectFactory logObjectFactory)
		{
			string httpStatusCodeValue = httpStatusCode.ToCodeString();

			if (!string.IsNullOrEmpty(httpStatusCodeValue))
			{
				ILogField httpStatusCodeField = logObjectFactory.CreateLogField("httpstatuscode", httpStatusCodeValue);
				logEntry.AddField(httpStatusCodeField);
			}
		}

		/// <summary>
		/// A null exception leaves the entry unchanged; either way the same entry is returned.
		/// </summary>
		public static IStructuredLogEntry AddExceptionInformation(this IStructuredLogEntry logEntry, Exception exception)
		{
			if (exception != null)
			{
				string exceptionType = addExceptionTypeInformationWithInnerExceptions(exception);
				string errorMessage = addExceptionMessageInformationWithInnerExceptions(exception);
				string stackTrace = addExceptionStackTraceInformationWithInnerExceptions(exception);

				logEntry.AddField("exceptiontype", exceptionType)
						.AddField("errormessage", errorMessage)
						.AddField("stacktrace", stackTrace);
			}

			return logEntry;
		}

		/// <summary>
		/// Builds the same three fields through the factory and adds them in one AddFields call; a
		/// null exception adds nothing.
		/// </summary>
		public static void AddExceptionInformation(this ILogEntry logEntry, Exception exception, ILogObjectFactory logObjectFactory)
		{
			if (exception == null) { return; }

			string exceptionType = addExceptionTypeInformationWithInnerExceptions(exception);
			ILogField exceptionTypeField = logObjectFactory.CreateLogField("exceptiontype", exceptionType);

			string errorMessage = addExceptionMessageInformationWithInnerExceptions(exception);
			ILogField errorMessageField = logObjectFactory.CreateLogField("errormessage", errorMessage);

			string stackTrace = addExceptionStackTraceInformationWithInnerExceptions(exception);
			ILogField stackTraceField = logObjectFactory.CreateLogField("stacktrace", stackTrace);

			logEntry.AddFields(exceptionTypeField, errorMessageField, stackTraceField);
		}

		/// <summary>
		/// Records only the first level of inner exception, for example
		/// "System.InvalidOperationException [InnerException: System.IO.IOException]".
		/// </summary>
		private static string addExceptionTypeInformationWithInnerExceptions(Exception exception)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(exception.GetType().FullName);

			if (exception.InnerException != null)
			{
				sb.Append(string.Format(" [InnerException: {0}]", exception.InnerException.GetType().FullName));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Follows the same one-level inner-exception format as the type string above.
		/// </summary>
		private static string addExceptionMessageInformationWithInnerExceptions(Exception exception)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(exception.Message);

			if (exception.InnerException != null)
			{
				sb.Append(string.Format(" [InnerException: {0}]", exception.InnerException.Message));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Inner exceptions add their stack traces only for an AggregateException, where each
		/// appears as "[TypeName]" followed by its trace, with no separator; a plain
		/// InnerException's trace is left out.
		/// </summary>
		private static string addExceptionStackTraceInformationWithInnerExceptions(Exception exception)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(exception.StackTrace);

			AggregateException aggregateException = exception as AggregateException;
			if (aggregateException != null)
			{
				foreach (var innerException in aggregateException.InnerExceptions)
				{
					sb.Append(string.Format("[{0}]", innerException.GetType().FullName));
					sb.Append(innerException.StackTrace);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Caps "stacktrace" and "errormessage" at 5096 characters and every other field at 256; a
		/// 300-character "url" value is cut to 256.
		/// </summary>
		public static void TruncateLongerLogFieldValues(this ILogEntry logEntry)
		{
			var logFields = logEntry.LogFields;
			// New values are gathered here and applied after the loop, so the field collection is
			// not modified while its Keys are being enumerated.
			var logFieldsToUpdate = new System.Collections.Generic.Dictionary<string, string>();

			foreach (var key in logFields.Keys)
			{
				// Convert.ToString turns a null value into an empty string, which is never
				// truncated.
				var value = System.Convert.ToString(logFields[key]);
				var matches = key == "stacktrace" || key == "errormessage";
				var allowedLength = matches ? 5096 : 256;

				if (value.Length > allowedLength)
				{
					logFieldsToUpdate[key] = value.Truncate(allowedLength, false);
				}
			}

			foreach (var logField in logFieldsToUpdate)
			{
				logFields[logField.Key] = logField.Value;
			}
		}
	}
}
