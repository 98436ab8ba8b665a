/*
 * Holds the state the logging managers share: the logger, platform information, connection
 * checker, preference storage, and the current user and organization ids. CreateLogString adds
 * runtime and caller fields to an entry, shortens long strings and serializes the fields to JSON
 * for a subclass to write. Initialize stores the dependencies, subscribes this instance to the
 * preference storage so OnNext keeps the ids current, and seeds the ids from the stored account.
 * Dispose ends that subscription.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Logging.Utils;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Logging.Models;

namespace JalleRio.Windows.Logging
{
    public abstract class LoggingManagerBase : ILoggingManagerBase, IDisposable, IObserver<UserAccount>, IObserver<CultureInfo>
    {
        protected ILogger logger;
        private List<IDisposable> subscriptions;

        /// <summary>
        /// Renames runtime field keys; a key missing from the map is used unchanged.
        /// </summary>
        private readonly Dictionary<string, string> runtimeInfoFieldKeyMap;

        /// <summary>
        /// CreateRuntimeInfoFieldKeyMap is virtual and called here, so an override runs before the
        /// derived constructor body and cannot rely on fields that body sets.
        /// </summary>
        public LoggingManagerBase()
        {
            this.SerializationHelper = new JsonSerializationHelper();
            this.runtimeInfoFieldKeyMap = CreateRuntimeInfoFieldKeyMap();
            this.subscriptions = new List<IDisposable>();
        }

        public UserId UserId { get; set; }

        public OrganizationId OrganizationId { get; set; }

        public string SessionId { get; set; }

        public PlatformInformation PlatformInformation { get; private set; }

        public IJsonSerializationHelper SerializationHelper { get; set; }

        public IPreferencesDataStorage PreferencesDataStorage { get; private set; }

        public virtual void Initialize(ILogger logger, PlatformInformation platformInformation, IConnectionHealthChecker connectionHealthChecker, IPreferencesDataStorage preferencesDataStorage)
        {
            this.logger = logger;
            this.ConnectionHealthChecker = connectionHealthChecker;
            this.PreferencesDataStorage = preferencesDataStorage;
            this.PlatformInformation = platformInformation;
            // The returned handle is kept so Dispose can end the subscription.
            this.subscriptions.Add(preferencesDataStorage.Subscribe(this));
            // Seeds the ids from the stored account, so entries logged before any change
            // notification still carry them.
            this.UpdateUserData(preferencesDataStorage.UserAccount);
        }

        /// <summary>
        /// The default map is empty, so every runtime field keeps its base key.
        /// </summary>
        public virtual Dictionary<string, string> CreateRuntimeInfoFieldKeyMap()
        {
            return new Dictionary<string, string>();
        }

        protected IConnectionHealthChecker ConnectionHealthChecker { get; private set; }

        protected string CreateLogString(ILogEntry logEntry, params ILogField[] additionalLogFields)
        {
            // If the entry already has session_id, the runtime session id goes under
            // desktop_session_id instead. The entry passed in is modified and keeps the added
            // fields.
            logEntry.AddFields(this.CreateRuntimeInfo(logEntry.LogFields.ContainsKey("session_id")));
            logEntry.AddFields(additionalLogFields);
            // Truncation runs last, so runtime and caller values are shortened too.
            this.TruncateLongerLogFieldValues(logEntry);

            var logString = this.SerializationHelper.Serialize(logEntry.LogFields);

            return logString;
        }

        private void TruncateLongerLogFieldValues(ILogEntry logEntry)
        {
            IDictionary<string, object> logFields = logEntry.LogFields;
            // Lazy query over logFields; null values fail the string test and are never examined.
            var keysToTruncate = logFields.Where(t => t.Value is string).Select(t => t.Key);
            // Replacements are collected here and written after the loop, so logFields is not
            // changed while the query over it is being enumerated.
            var newKeyValuePairs = new Dictionary<string, object>();
            foreach (var key in keysToTruncate)
            {
                var originalValue = logFields[key] as string;
                // Stack traces and error messages may have up to 5096 characters and every other
                // string 256. For example, a 300-character message value is passed to Truncate
                // with 256, while a 300-character stacktrace is left as it is.
                int maxLength = key == "stacktrace" || key == "errormessage" ? 5096 : 256;
                if (originalValue.Length > maxLength)
                {
                   newKeyValuePairs[key] = originalValue.Truncate(maxLength);
                }
            }

            foreach (var newKeyValuePair in newKeyValuePairs)
            {
                logFields[newKeyValuePair.Key] = newKeyValuePair.Value;
            }
        }

        private string GetRuntimeInfoFieldKey(string baseLogFieldKey)
        {
            string key;
            if (!this.runtimeInfoFieldKeyMap.TryGetValue(baseLogFieldKey, out key))
            {
                key = baseLogFieldKey;
            }

            return key;
        }

        /// <summary>
        /// Returns an empty array before Initialize. With platform information set it yields five
        /// fields, plus network_status when a connection checker is set.
        /// </summary>
        protected virtual ILogField[] CreateRuntimeInfo(bool useDesktopSessionId = false)
        {
            List<ILogField> runtimeInfo = new List<ILogField>();
            if (this.PlatformInformation != null)
            {
                var osVersionField = new LogField(this.GetRuntimeInfoFieldKey("os_version"), this.PlatformInformation.OsVersion);
                var sessionIdField = new LogField(
                    this.GetRuntimeInfoFieldKey(useDesktopSessionId ? "desktop_session_id" : "session_id"),
                    this.PlatformInformation.SessionId);
                var clientVersionField = new LogField(this.GetRuntimeInfoFieldKey("app_version"), this.PlatformInformation.AppVersion);
                var appLocaleField = new LogField(this.GetRuntimeInfoFieldKey("app_language"), this.PlatformInformation.Language);
                var deviceIdField = new LogField(this.GetRuntimeInfoFieldKey("device_id"), this.PlatformInformation.DeviceId);
                runtimeInfo.AddRange(new ILogField[] { osVersionField, sessionIdField, clientVersionField, appLocaleField, deviceIdField });
            }

            if (this.ConnectionHealthChecker != null)
            {
                LogField networkStatusField = new LogField(this.GetRuntimeInfoFieldKey("network_status"), this.ConnectionHealthChecker.IsOnline.ToNetworkConnectionString());
                runtimeInfo.Add(networkStatusField);
            }

            return runtimeInfo.ToArray();
        }

        public void OnNext(UserAccount value)
        {
            this.UpdateUserData(value);
        }

        private void UpdateUserData(UserAccount value)
        {
            // A null account, or a missing license or organization link, sets the ids to null.
            this.UserId = value?.UserId;
            this.OrganizationId = value?.EffectiveLicenseInformation?.Organization?.Id;
        }

        /// <summary>
        /// Completion and error notifications leave the ids as they are.
        /// </summary>
        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        public void Dispose()
        {
            // The list is cleared after disposal, so a second Dispose finds nothing left to
            // dispose.
            this.subscriptions.DisposeAll();
            this.subscriptions.Clear();
        }

        public void OnNext(CultureInfo value)
        {
            if (this.PlatformInformation != null)
            {
                // Later runtime fields and GlassBox lines report the new culture name; a null
                // value throws NullReferenceException here.
                this.PlatformInformation.Language = value.Name;
            }
        }
    }
}
