using System.Collections.Generic;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Utils;
using Xunit;

namespace JalleRio.Windows.Tests.Common
{
    public class LogEntryTruncationTests
    {
        private class Entry : ILogEntry
        {
            public IDictionary<string, object> LogFields { get; } = new Dictionary<string, object>();
            public void AddField(ILogField field) => LogFields[field.Key] = field.Value;
            public void AddFields(params ILogField[] additionalLogFields) { }
        }

        [Fact]
        public void StackTraceAndErrorMessageKeep5096CharactersOtherFields256()
        {
            var entry = new Entry();
            entry.LogFields["stacktrace"] = new string('s', 6000);
            entry.LogFields["errormessage"] = new string('e', 5096);
            entry.LogFields["url"] = new string('u', 300);
            entry.LogFields["count"] = 7;

            entry.TruncateLongerLogFieldValues();

            Assert.Equal(5096, ((string)entry.LogFields["stacktrace"]).Length);
            Assert.Equal(new string('e', 5096), entry.LogFields["errormessage"]);
            Assert.Equal(256, ((string)entry.LogFields["url"]).Length);
            Assert.Equal(7, entry.LogFields["count"]);
        }
    }
}
