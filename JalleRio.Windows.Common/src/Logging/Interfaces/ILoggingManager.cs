using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Common.Logging.Interfaces
{
    /// <summary>
    /// Each level first adds the given fields to the entry, then writes it.
    /// </summary>
    [InheritedExport]
    public interface ILoggingManager : ILoggingManagerBase
	{
		/// <summary>
		/// Creates an info log, after adding additional log fields
		/// </summary>
		/// <param name="logEntry"></param>
		/// <param name="additionalLogFields"></param>
		void Info(ILogEntry logEntry, params ILogField[] additionalLogFields);

		/// <summary>
		/// Creates a warning log, after adding additional log fields 
		/// </summary>
		/// <param name="logEntry"></param>
		/// <param name="additionalLogFields"></param>
		void Warn(ILogEntry logEntry, params ILogField[] additionalLogFields);

		/// <summary>
		/// Creates a debug log, after adding additional log fields
		/// </summary>
		/// <param name="logEntry"></param>
		void Debug(ILogEntry logEntry, params ILogField[] additionalLogFields);

		/// <summary>
		/// Creates an error log, after adding additional log fields
		/// </summary>
		/// <param name="logEntry"></param>
		/// <param name="additionalLogFields"></param>
		void Error(ILogEntry logEntry, params ILogField[] additionalLogFields);

		/// <summary>
		/// Creates a fatal error log, after adding additional log fields
		/// </summary>
		/// <param name="logEntry"></param>
		/// <param name="additionalLogFields"></param>
		void Fatal(ILogEntry logEntry, params ILogField[] additionalLogFields);
	}
}
