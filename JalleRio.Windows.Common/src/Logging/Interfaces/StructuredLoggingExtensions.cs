/*
 * Shortcuts on IStructuredLogging that create an entry from action, object and trigger values. The
 * entry is then either returned for more fields or emitted at once: plainly, with a status, or as
 * an error.
 */
namespace JalleRio.Windows.Common.Logging.Interfaces
{
    using System;
    using Models.LogFields;

    /// <summary>
    /// Defines the extensions of <see cref="IStructuredLogging"/>.
    /// </summary>
    public static class StructuredLoggingExtensions
    {
        public static IStructuredLogEntry Create(this IStructuredLogging logger, ActionLogFieldValues action, ObjectLogFieldValues @object, TriggerLogFieldValues trigger)
        {
            return logger.CreateLogEntry(action, @object, trigger);
        }

        public static void Log(this IStructuredLogging logger, ActionLogFieldValues action, ObjectLogFieldValues @object, TriggerLogFieldValues trigger)
        {
            logger.CreateLogEntry(action, @object, trigger).Log();
        }

        public static void Log(this IStructuredLogging logger, ActionLogFieldValues action, ObjectLogFieldValues @object, TriggerLogFieldValues trigger, StatusLogFieldValues status)
        {
            // Goes through LogWithStatus, so a Failed status ends up on the error path.
            logger.CreateLogEntry(action, @object, trigger).LogWithStatus(status);
        }

        public static void LogError(this IStructuredLogging logger, ActionLogFieldValues action, ObjectLogFieldValues @object, TriggerLogFieldValues trigger)
        {
            logger.CreateLogEntry(action, @object, trigger).LogError();
        }

        public static void LogException(this IStructuredLogging logger, Exception exception)
        {
            // The null-conditional turns a null logger into a no-op, skipping the whole chain
            // including the exception fields and LogError. Exceptions are logged as a
            // Send/Warning/Exception error entry.
            logger?.Create(ActionLogFieldValues.Send, ObjectLogFieldValues.Warning, TriggerLogFieldValues.Exception)
                .WithExceptionInformationIfNotNull(exception)
                .LogError();
        }
    }
}
