/*
 * Checks what the logging layer writes. Structured entries made through StructuredLogging over a
 * LoggingManager are given runtime fields from platform information, connection state and the
 * signed-in account, are truncated, and are written as one JSON line at Info level on the
 * structured stream. Further tests cover the factory's duplicate-key rule, the entry for deleting
 * a sidebar folder, legacy entries and batches kept in memory. RecordingLogger keeps every written
 * line, and the tests parse the newest one. The account is read through a lambda, so a test can
 * replace it in the middle of a run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Logging;
using JalleRio.Windows.Core.ViewModels.Filter;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Logging;
using JalleRio.Windows.Logging.Generated;
using JalleRio.Windows.Logging.Interfaces;
using JalleRio.Windows.Logging.Models;
using Moq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JalleRio.Windows.Tests.Logging
{
    public class LoggingTests
    {
        /// <summary>
        /// Test double of the program's NLog logger: keeps each written line with its level and stream.
        /// </summary>
        private class RecordingLogger : ILogger
        {
            /// <summary>
            /// Lines are kept in write order, so the newest line is always the last one.
            /// </summary>
            public readonly List<(string Level, LogType Type, string Line)> Lines = new List<(string, LogType, string)>();
            public void Info(LogType logType, string message) => Lines.Add(("Info", logType, message));
            public void Warn(LogType logType, string message) => Lines.Add(("Warn", logType, message));
            public void Debug(LogType logType, string message) => Lines.Add(("Debug", logType, message));
            public void Error(LogType logType, string message) => Lines.Add(("Error", logType, message));
            public void Fatal(LogType logType, string message) => Lines.Add(("Fatal", logType, message));
        }

        private readonly RecordingLogger logger = new RecordingLogger();
        /// <summary>
        /// These values come back as runtime fields in each structured entry, for example
        /// "os_version" and "session_id".
        /// </summary>
        private readonly PlatformInformation platform = new PlatformInformation { OsVersion = "10.0", SessionId = "desktop-session", AppVersion = "7.1", Language = "en-US", DeviceId = "device-1", Category = "desktop", Platform = "windows" };
        private readonly Mock<IConnectionHealthChecker> connection = new Mock<IConnectionHealthChecker>();
        private readonly Mock<IPreferencesDataStorage> preferences = new Mock<IPreferencesDataStorage>();
        private readonly LoggingManager loggingManager = new LoggingManager();
        private readonly StructuredLogging structuredLogging;
        /// <summary>
        /// Not readonly: one test sets it to null, and the preferences setup returns it through a
        /// lambda, so the change is seen on the next log.
        /// </summary>
        private UserAccount account = new UserAccount
        {
            UserId = new UserId("42"),
            EffectiveLicenseInformation = new LicenseInformation
            {
                Organization = new Organization { Id = new OrganizationId(7) },
                Features = new Features { IsCoreCreate = true }
            }
        };

        public LoggingTests()
        {
            connection.Setup(c => c.IsOnline).Returns(true);
            preferences.Setup(p => p.UserAccount).Returns(() => account);
            // The manager gets the recording logger and the doubles before StructuredLogging is
            // built on it.
            loggingManager.Initialize(logger, platform, connection.Object, preferences.Object);
            structuredLogging = new StructuredLogging(loggingManager);
        }

        /// <summary>
        /// Every entry starts as a load of the application triggered by a click, written as "load",
        /// "application" and "click".
        /// </summary>
        private IStructuredLogEntry NewEntry() =>
            structuredLogging.CreateLogEntry(ActionLogFieldValues.Load, ObjectLogFieldValues.Application, TriggerLogFieldValues.Click);

        /// <summary>
        /// Writes the entry and checks that the newest line went out at Info level on the
        /// structured stream, then parses that line as JSON.
        /// </summary>
        private JObject LogAndRead(IStructuredLogEntry entry)
        {
            entry.Log();
            var (level, type, line) = logger.Lines[logger.Lines.Count - 1];
            Assert.Equal(("Info", LogType.Structured), (level, type));
            return JObject.Parse(line);
        }

        [Fact]
        public void StructuredEntryIsWrittenWithRuntimeFieldsAndTruncatedValues()
        {
            // 300 and 6000 characters are long enough to be cut: the title to the general limit,
            // and the stacktrace to the higher limit for diagnostic values.
            var json = LogAndRead(NewEntry()
                .AddField("title", new string('t', 300))
                .AddField("stacktrace", new string('s', 6000)));

            Assert.Single(logger.Lines);
            var expected = new Dictionary<string, string>
            {
                ["_action"] = "load", ["object"] = "application", ["trigger"] = "click",
                ["os_version"] = "10.0", ["session_id"] = "desktop-session", ["app_version"] = "7.1", ["app_language"] = "en-US",
                ["device_id"] = "device-1", ["network_status"] = "online", ["user_id"] = "42", ["organization_id"] = "7",
                ["_category"] = "desktop", ["platform"] = "windows",
            };
            // The network status comes from the connection double being online; user_id 42 and
            // organization_id 7 come from the account; the rest come from the platform
            // information.
            foreach (var field in expected)
            {
                Assert.Equal(field.Value, (string)json[field.Key]);
            }

            // The client time has the form date, space, time with a six-digit fraction of a
            // second.
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{6}$", (string)json["client_datetime"]);
            Assert.Equal(LoggingConstants.LogFieldValueMaxLength, ((string)json["title"]).Length);
            Assert.Equal(LoggingConstants.LogFieldDiagnosticsLogValueMaxLength, ((string)json["stacktrace"]).Length);
        }

        [Fact]
        public void EntryFieldsMeetRuntimeFieldsByTheirOverridingRule()
        {
            // A clashing "session_id" added without overriding keeps the entry's value and moves
            // the runtime value to "desktop_session_id". "platform" added with allowsOverriding
            // replaces the runtime value. A clash on "device_id" throws ArgumentException when the
            // entry is logged.
            var json = LogAndRead(NewEntry().AddField("session_id", "editor-session").AddField("platform", "web", allowsOverriding: true));

            Assert.Equal("editor-session", (string)json["session_id"]);
            Assert.Equal("desktop-session", (string)json["desktop_session_id"]);
            Assert.Equal("web", (string)json["platform"]);
            Assert.Throws<ArgumentException>(() => NewEntry().AddField("device_id", "other").Log());
        }

        [Fact]
        public void DeletingAFolderInTheSidebarIsLoggedAsADeletion()
        {
            // The mock folder has a remote Fid "folder-1", the name "Trips" and no Oids.
            var folder = new LorvinoFilterViewModelFolder(Mock.Of<ILorvinoFilterListViewModel>(),
                Mock.Of<IFolder>(f => f.Name == "Trips" && f.Fid == Fid.Remote("folder-1") && f.Oids == new Oid[0]), isRenaming: false);

            new LorvinoFilterListLoggingHelper(new LogObjectFactory(), loggingManager).LogDeleteFolder(folder);

            var json = JObject.Parse(logger.Lines.Last().Line);
            // The folder's remote id is written as "folder_uuid" and its name as "name".
            Assert.Equal(("delete", "filterlist", "folder-1", "Trips"), ((string)json["_action"], (string)json["object"], (string)json["folder_uuid"], (string)json["name"]));
        }

        [Fact]
        public void OwnershipAndCreationRightsComeFromTheSignedInAccount()
        {
            // Id 42 equals the account's user, so the entry is "owned". core_can_create follows
            // Features.IsCoreCreate, and pitch_can_create stays false because it is never set.
            var json = LogAndRead(NewEntry().AddOwnershipInfo(new UserId("42")).AddLorvinoCreationRightsInfo());
            Assert.Equal(("owned", true, false), ((string)json["lorvino_ownership"], (bool)json["core_can_create"], (bool)json["pitch_can_create"]));

            // Any other owner id gives "shared".
            Assert.Equal("shared", (string)LogAndRead(NewEntry().AddOwnershipInfo(new UserId("43")))["lorvino_ownership"]);

            // Without a signed-in account, no ownership field is written and both creation rights
            // are false.
            account = null;
            json = LogAndRead(NewEntry().AddOwnershipInfo(new UserId("42")).AddLorvinoCreationRightsInfo());
            Assert.Null(json["lorvino_ownership"]);
            Assert.Equal((false, false), ((bool)json["core_can_create"], (bool)json["pitch_can_create"]));
        }

        [Fact]
        public void FactoryEntriesRejectADuplicateKeyUnlessTheFirstFieldAllowsOverriding()
        {
            var factory = new LogObjectFactory();
            // Without a local id, "lorvino_local_id" is "none", and the Oid is written as its
            // string.
            var entry = factory.CreateLogEntry(ActionLogFieldValues.Load, ObjectLogFieldValues.Application, TriggerLogFieldValues.Click, oid: new Oid("oid-1"));
            Assert.Equal(("none", "oid-1"), (entry.LogFields["lorvino_local_id"], entry.LogFields["lorvino_oid"]));

            // A second "trigger" throws, and the first value stays.
            Assert.Throws<ArgumentException>(() => entry.AddFields(factory.CreateLogField("trigger", "keyboard")));
            Assert.Equal("click", entry.LogFields["trigger"]);

            entry.AddField(new LogField("note", "first", allowsOverriding: true));
            // The first "note" allows overriding, so adding a second one does not throw, yet the
            // entry still holds "first".
            entry.AddFields(factory.CreateLogField("note", "second"));
            Assert.Equal("first", entry.LogFields["note"]);

            // An enum without a log value attribute is written as its number.
            Assert.Equal("10", factory.CreateLogField("kind", BodyObject_type.IMAGE).Value);
        }

        [Fact]
        public void LegacyEntryIsWrittenAsItsFieldsOnOneLine()
        {
            // The legacy manager writes through the same recording logger, without the structured
            // manager or its runtime fields.
            var legacyLoggingManager = new LegacyLoggingManager(logger, new JsonSerializationHelper());
            legacyLoggingManager.Log(new LogObjectFactory().CreateLegacyLogEntry(LegacySourceFieldValues.JsEditor, "ZGF0YQ=="));

            var (level, type, line) = Assert.Single(logger.Lines);
            Assert.Equal(("Fatal", LogType.Legacy), (level, type));
            // The line is the entry's fields serialized in this order, with "none" for the missing
            // id, followed by a newline.
            Assert.Equal("{\"lorvino_id\":\"none\",\"data\":\"ZGF0YQ==\",\"source\":\"desktop_jsclient\"}" + Environment.NewLine, line);
        }

        [Fact]
        public void LogsKeptInMemoryAreSentOnTheNextRunAfterASendingThatStoppedEarly()
        {
            // Two JSON messages are waiting in the memory target's queue.
            var queue = new ConcurrentQueue<string>(new[] { "{\"a\":1}", "{\"b\":2}" });
            var memory = new MemoryLogManager(Mock.Of<IMemoryTarget>(t => t.LogMessageQueue == queue));

            // The sending stops after the first batch, as it does when sending that batch throws.
            memory.GetLogBatches(1).First();

            // The first message was taken when its batch was yielded, so only the second remains
            // and becomes the single batch, wrapped as "[ … ]".
            Assert.Equal("[ {\"b\":2} ]", Assert.Single(memory.GetLogBatches(1)).Log);
        }
    }
}
