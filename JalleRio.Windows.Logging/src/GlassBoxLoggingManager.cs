/*
 * Builds and writes GlassBox log lines. Log takes one UTC millisecond timestamp and reports the
 * activity to the session id provider. It then wraps the payload with core, user and platform
 * attributes in CreateLogLine, serializes the result with the base class helper, and writes it
 * under the GlassBox log type at the requested level. Initialize must run first, because
 * CreateLogLine reads the connection checker and platform information that the base class stores
 * there.
 */
using System;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Logging.Interfaces;
using JalleRio.Windows.Logging.Models;

namespace JalleRio.Windows.Logging
{
    internal class GlassBoxLoggingManager : LoggingManagerBase
    {
        /// <summary>
        /// Supplies the session id copied into each line's user attributes; it is initialized with
        /// this manager and told about each logged activity.
        /// </summary>
        private readonly IGlassBoxSessionIdProvider glassBoxSessionIdProvider;

        internal GlassBoxLoggingManager(IGlassBoxSessionIdProvider glassBoxSessionIdProvider)
        {
            this.glassBoxSessionIdProvider = glassBoxSessionIdProvider;
        }

        /// <summary>
        /// Virtual so a subclass can supply a different clock; Log reads it once per call.
        /// </summary>
        internal virtual DateTime UtcNow => DateTime.UtcNow;

        internal void Initialize(ILogger logger, PlatformInformation platformInformation, Common.Interfaces.Platform.IConnectionHealthChecker connectionHealthChecker, Common.Interfaces.IPreferencesDataStorage preferencesDataStorage, Common.Interfaces.IO.IFileManager fileManager, Common.Interfaces.IUserAuthenticator userAuthenticator)
        {
            // The provider is set up before the base initialization, which subscribes to
            // preference changes and loads the user data.
            this.glassBoxSessionIdProvider.Initialize(fileManager, userAuthenticator);
            this.Initialize(logger, platformInformation, connectionHealthChecker, preferencesDataStorage);
        }

        /// <summary>
        /// Precondition: if Initialize has not set ConnectionHealthChecker and PlatformInformation,
        /// this throws NullReferenceException, since both are dereferenced.
        /// </summary>
        internal virtual GlassBoxLogLine CreateLogLine(object payload, CoreType coreType, CoreEventType eventType, CoreEventSource eventSource, int lineId, long clientTimeUtc)
        {
            // The online flag becomes the enum member's name, so NetworkStatus holds the text
            // ONLINE or OFFLINE.
            var network = this.ConnectionHealthChecker.IsOnline ? BodyNetwork_status.ONLINE : BodyNetwork_status.OFFLINE;
            string networkStatus = network.ToString();
            var glassBoxLogLine = new GlassBoxLogLine
            {
                PlatformEventSource = new GlassBoxPlatformEventSource(),
                UserAttribues = new GlassBoxLogUserData
                {
                    SessionId = this.glassBoxSessionIdProvider.SessionId
                },
                CoreAttributes = new GlassBoxLogCore
                {
                    ClientTime = clientTimeUtc,
                    EventSource = eventSource,
                    EventType = eventType,
                    SchemaId = lineId,
                    Type = coreType
                },
                PlatformAttributes = new GlassBoxLogPlatform
                {
                    AppLanguage = this.PlatformInformation.Language,
                    AppVersion = this.PlatformInformation.AppVersion,
                    DeviceId = this.PlatformInformation.DeviceId,
                    NetworkStatus = networkStatus,
                    OperatingSystem = this.PlatformInformation.Platform,
                    OperatingSystemVersion = this.PlatformInformation.OsVersion,
                    Type = PlatformType.Desktop
                },
                Body = payload
            };
            return glassBoxLogLine;
        }

        internal void Log(object payload, CoreType type, CoreEventType event_type, CoreEventSource event_source, int schema_id, LogLevel level)
        {
            // One timestamp feeds both ProcessActivity and the line's ClientTime, so the two
            // always agree.
            long utcMilliseconds = (long)this.UtcNow.ToMillisecondsFrom1970();

            // Called before CreateLogLine reads SessionId, so the line carries the id the provider
            // holds after this activity.
            this.glassBoxSessionIdProvider.ProcessActivity(type, utcMilliseconds);

            GlassBoxLogLine logLineObject = this.CreateLogLine(payload, type, event_type, event_source, schema_id, utcMilliseconds);
            var jsonString = this.SerializationHelper.Serialize(logLineObject);
            // The helper returns null when serialization fails, and the line is then dropped
            // without writing anything.
            if (jsonString == null) {
                return;
            }

            // A level outside these five cases writes nothing.
            switch (level)
            {
                case LogLevel.Debug:
                    this.logger.Debug(LogType.GlassBox, jsonString);
                    break;
                case LogLevel.Error:
                    this.logger.Error(LogType.GlassBox, jsonString);
                    break;
                case LogLevel.Fatal:
                    this.logger.Fatal(LogType.GlassBox, jsonString);
                    break;
                case LogLevel.Info:
                    this.logger.Info(LogType.GlassBox, jsonString);
                    break;
                case LogLevel.Warn:
                    this.logger.Warn(LogType.GlassBox, jsonString);
                    break;
            }
        }
    }
}
