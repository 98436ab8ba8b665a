/*
 * Fluent builder for a structured log entry. Each AddField overload returns the entry, so calls
 * can be chained before ending with Log or LogError. HasField lets callers check a key first.
 */
using System;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Logging.Interfaces
{
    public interface IStructuredLogEntry
    {
        /// <summary>
        /// allowsOverriding defaults to false in every overload unless the caller passes true.
        /// </summary>
        IStructuredLogEntry AddField(string key, string value, bool allowsOverriding = false);
        IStructuredLogEntry AddField(string key, Enum value, bool allowsOverriding = false);
        IStructuredLogEntry AddField(string key, bool value, bool allowsOverriding = false);
        IStructuredLogEntry AddField(string key, int value, bool allowsOverriding = false);
        IStructuredLogEntry AddField(string key, double value, bool allowsOverriding = false);

        IStructuredLogEntry AddOwnershipInfo(UserId ownerId);

        IStructuredLogEntry AddLorvinoCreationRightsInfo();

        //This must be the last method called
        void Log();

        /// <summary>
        /// An alternative to Log for ending the entry as an error.
        /// </summary>
        void LogError();

        bool HasField(string fieldKey);
    }
}
