/*
 * Log entry contract: a dictionary of field values that grows by adding ILogField objects one at a
 * time or several at once.
 */
using System.Collections.Generic;

namespace JalleRio.Windows.Common.Logging.Interfaces
{
    public interface ILogEntry
    {
        IDictionary<string, object> LogFields { get; }

	    void AddField(ILogField field);

        void AddFields(params ILogField[] additionalLogFields);
    }
}
