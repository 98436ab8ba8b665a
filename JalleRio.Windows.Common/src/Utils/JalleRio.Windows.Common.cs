namespace JalleRio.Windows.Common.Utils {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using JalleRio.Windows.Common.Models;

    public static class OnlinePrivacyLevelsExtensions {

        const string PrivatePrivacy = "private";
        const string HiddenPrivacy = "hidden";
        const string PublicPrivacy = "public";
        const string ReusablePrivacy = "reusable";

        static readonly Dictionary<OnlinePrivacyLevels, string> OnlinePrivacyLevelToString = new Dictionary<OnlinePrivacyLevels, string> {
            { OnlinePrivacyLevels.Private, PrivatePrivacy },
            { OnlinePrivacyLevels.Hidden, HiddenPrivacy },
            { OnlinePrivacyLevels.Public, PublicPrivacy },
        };

        /// <summary>
        /// "reusable" and "public" both parse to Public, so a Reusable level does not survive a
        /// round trip through the online level. Unknown strings make the indexer throw
        /// KeyNotFoundException, and a null string throws ArgumentNullException.
        /// </summary>
        static readonly Dictionary<string, OnlinePrivacyLevels> StringToOnlinePrivacyLevel = new Dictionary<string, OnlinePrivacyLevels> {
            { PrivatePrivacy, OnlinePrivacyLevels.Private },
            { HiddenPrivacy, OnlinePrivacyLevels.Hidden },
            { PublicPrivacy, OnlinePrivacyLevels.Public },
            { ReusablePrivacy, OnlinePrivacyLevels.Public },
        };

        /// <summary>
        /// Reusable collapses to Public online. Desktop levels not listed here (for example Local
        /// or PrivateCopyrighted) throw KeyNotFoundException when converted.
        /// </summary>
        static readonly Dictionary<DesktopPrivacyLevel, OnlinePrivacyLevels> DesktopPrivacyLevelToOnlinePrivacyLevel = new Dictionary<DesktopPrivacyLevel, OnlinePrivacyLevels> {
            { DesktopPrivacyLevel.Private, OnlinePrivacyLevels.Private },
            { DesktopPrivacyLevel.Hidden, OnlinePrivacyLevels.Hidden },
            { DesktopPrivacyLevel.Public, OnlinePrivacyLevels.Public },
            { DesktopPrivacyLevel.Reusable, OnlinePrivacyLevels.Public },
        };

        public static string ToPrivacyLevelString(this OnlinePrivacyLevels privacy) {
            return OnlinePrivacyLevelToString[privacy];
        }

        public static OnlinePrivacyLevels ToOnlinePrivacyLevel(this string privacy) {
            return StringToOnlinePrivacyLevel[privacy];
        }

        public static OnlinePrivacyLevels ToOnlinePrivacyLevel(this DesktopPrivacyLevel privacy) {
            return DesktopPrivacyLevelToOnlinePrivacyLevel[privacy];
        }

        /// <summary>
        /// Translates current <see cref="OnlinePrivacyLevels"/> to desktop one.
        /// Parameter copyright is necessary to be able to differentiate between public and private-copyrighted.
        /// </summary>
        /// <param name="privacy">Target <see cref="OnlinePrivacyLevels"/></param>
        /// <param name="copyright">If set to true then <see cref="DesktopPrivacyLevel"/> equal to "Public" will be translated as "PrivateCopyrighted"</param>
        public static DesktopPrivacyLevel ToDesktopPrivacyLevel(this OnlinePrivacyLevels privacy, bool copyright) {
            var dict = new Dictionary<OnlinePrivacyLevels, DesktopPrivacyLevel>
            {
                { OnlinePrivacyLevels.Private, DesktopPrivacyLevel.Private },
                { OnlinePrivacyLevels.Hidden,  DesktopPrivacyLevel.Hidden },
                { OnlinePrivacyLevels.Public,  copyright ? DesktopPrivacyLevel.PrivateCopyrighted : DesktopPrivacyLevel.Public },
            };
            return dict[privacy];
        }
    }
}
namespace JalleRio.Windows.Common.Utils {
    using System;
    using JalleRio.Windows.Common.Models;
    public static class LorvinoContactExtensions {
        public static Uri GetNotBlankAvatar(this string avatar) {
            // IsWellFormedUriString returns false for null, so ToLower is never reached with null.
            // The "blank-avatar" check is case-insensitive, and a placeholder avatar yields null.
            if (Uri.IsWellFormedUriString(avatar, UriKind.Absolute) && !avatar.ToLower().Contains("blank-avatar")) {
                return new Uri(avatar, UriKind.Absolute);
            }
            return null;
        }
    }
}
namespace JalleRio.Windows.Common.Utils {

    using System;
    using JalleRio.Windows.Common.Models;

    public static class LorvinoPrivacyLevelExtensions {

        public static string ToPezPrivacyLevelString(this DesktopPrivacyLevel privacyLevel) {
            return privacyLevel.GetAttribute<PezPrivacyLevelAttribute>().Value;
        }

        public static DesktopPrivacyLevel FromPezPrivacyLevelString(this string pezPrivacyLevel) {
            DesktopPrivacyLevel privacyLevel;
            // Enum.TryParse here is case-sensitive and also accepts numeric strings. Any other
            // unparsed input, including null, falls back to Reusable unless it is exactly "local".
            if (!Enum.TryParse<DesktopPrivacyLevel>(pezPrivacyLevel, out privacyLevel)) {
                privacyLevel = pezPrivacyLevel == "local" ? DesktopPrivacyLevel.Local : DesktopPrivacyLevel.Reusable;
            }
            return privacyLevel;
        }
    }
}
namespace JalleRio.Windows.Common.Utils {

    using System;
    using System.Linq.Expressions;
    using System.Threading.Tasks;

    public static class PropertyHelper {

        /// <summary>
        /// Utility for triggering temporary flag expressions like "NotifyForInvalidPassword" etc.
        /// </summary>
        public static async Task SetFlagTemporary(Expression<Func<bool>> propertyExpression, TimeSpan timeWhileEnabled) {
            AssignProperty(propertyExpression, true);
            await Task.Delay(timeWhileEnabled);
            AssignProperty(propertyExpression, false);
        }

        static void AssignProperty<T>(Expression<Func<T>> propertyToSet, T value) {
            Expression body = propertyToSet.Body;
            BinaryExpression assignbody = Expression.Assign(body, Expression.Constant(value, typeof(T)));
            // The expression is compiled on every call, so this runs once per assignment.
            Expression.Lambda<Action>(assignbody).Compile()();
        }
    }
}
namespace JalleRio.Windows.Common.Utils {
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using JalleRio.Windows.Common.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// The problem: JsonConvert object has disposed object excpetion while reading null as model object, 
    /// Test:
    /// var lorvino = JsonConvert.DeserializeObject("{'lorvino': 'PresentationModel',}", typeof(PresentationModel));
    /// </summary>
    public class SerializationHelper : ISerializationHelper {
        /// <summary>
        /// Any serialization failure returns null instead of throwing.
        /// </summary>
        public string Serialize<T>(T objectToSerialize, params JsonConverter[] jsonConverter) {
            try {
                return JsonConvert.SerializeObject(objectToSerialize, jsonConverter);
            } catch {
                return null;
            }
        }

        public T Deserialize<T>(string deserializable, params JsonConverter[] jsonConverter) {
            try {
                if (deserializable != null) {
                    return JsonConvert.DeserializeObject<T>(deserializable, jsonConverter);
                }
            } catch {
                // ignored
            }
            return default(T);
        }

        public T GetValueFromJson<T>(string json, string key) {
            try {
                if (json != null) {
                    // A missing key makes the indexer return null, and ToObject then throws. That
                    // exception, like a parse error or non-object JSON, is swallowed and
                    // default(T) is returned.
                    return JObject.Parse(json)[key].ToObject<T>();
                }
            } catch {
                //ignore
            }
            return default(T);
        }

        public JToken GetValueFromJson(string json, string key) {
            try {
                if (json != null) {
                    // Returns null both for a missing key and for unparsable input, so callers
                    // cannot tell them apart.
                    return JObject.Parse(json)[key];
                }
            } catch {
                //ignore
            }
            return null;
        }

        public object Deserialize(string deserializable, Type type, params JsonConverter[] jsonConverter) {
            try {
                // A string target returns the raw input without JSON parsing, even when it is null
                // or quoted JSON.
                if (type == typeof (string))
                    return deserializable;

                if (deserializable != null) {
                    return JsonConvert.DeserializeObject(deserializable, type, jsonConverter);
                }
            }
            catch {
                //ignore
            }
            return null;
        }
    }
}
namespace JalleRio.Windows.Common.Utils {

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public static class StringExtensions {

        public static string Truncate(this string value, int maxLength, bool addEllipsis = false) {
            if (string.IsNullOrEmpty(value)) {
                return value;
            }

            // The ellipsis is appended after maxLength characters, so the result can be maxLength
            // + 3 long. For example, "abcdef".Truncate(3, true) gives "abc...". A negative
            // maxLength with non-empty input throws from Substring.
            var ellipsis = addEllipsis ? "..." : string.Empty;

            // Return value length if value length is shorter than maxLength
            if (value.Length <= maxLength) {
                return value;
            }

            // Else return value truncated to the maxLength
            return value.Substring(0, maxLength) + ellipsis;
        }

        /// <summary>
        /// Encodes current string to a byte array using UTF8 encoding.
        /// </summary>
        /// <param name="value">Input string</param>
        /// <returns>UTF8 encoded byte array</returns>
        public static byte[] ToByteArray(this string value) {
            // Empty input returns null, not an empty array.
            if (string.IsNullOrEmpty(value)) {
                return null;
            }
            return Encoding.UTF8.GetBytes(value);
        }

        /// <summary>
        /// Removes given chars from current string.
        /// </summary>
        /// <param name="input">Input string</param>
        /// <param name="chars">Chars to remove</param>
        /// <returns>String with chars removed</returns>
        public static string RemoveChars(this string input, params char[] chars) {
            // Null input throws on enumeration. Duplicate chars in the list are harmless because
            // of the set.
            var invalid = new HashSet<char>(chars);
            var sb = new StringBuilder();
            foreach (var c in input) {
                if (invalid.Contains(c)) {
                    continue;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns a string, where all characters that are invalid for file names are removed and the string is shorter then 20 characters
        /// </summary>
        /// <param name="maxLength">max length, default value 20</param>
        public static string ToValidFileName(this string input, int maxLength = 20) {
            // The result can be empty if every character is invalid. Null input throws.
            string fileName = input.RemoveChars(Path.GetInvalidFileNameChars());

            if (fileName.Length <= maxLength)
                return fileName;

            return fileName.Substring(0, maxLength);
        }

        /// <summary>
        /// Puts the string's first character in upper case, the rest remain the same
        /// </summary>
        public static string Capitalize(this string input) {
            if (string.IsNullOrWhiteSpace(input))
                return input;

            // char.ToUpper uses the current culture. Whitespace-only input is returned unchanged.
            var firstLetter = char.ToUpper(input[0]);
            var rest = input.Length > 1 ? input.Substring(1) : string.Empty;

            return firstLetter + rest;
        }

        /// <summary>
        /// Changes http:// to https://
        /// </summary>
        public static string ToHttps(this string link) {
            if (link.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                return link.Insert(4, "s");

            return link;
        }

        /// <summary>
        /// Converts a string to bool if possible, gets fallback value otherwise
        /// </summary>
        /// <param name="stringValue">The value to parse</param>
        /// <param name="fallbackBoolValue">Value if fails to parse, default value is false</param>
        public static bool ToBool(this string stringValue, bool fallbackBoolValue = false) {
            bool boolValue;
            // bool.TryParse accepts only "true"/"false" (case-insensitive, surrounding whitespace
            // allowed). "1" or "yes" give the fallback.
            return bool.TryParse(stringValue, out boolValue) ? boolValue : fallbackBoolValue;
        }

        public static string ThrowIfNullOrWhiteSpace(this string value, string paramName) {
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException("Value should not be null or whitespace", paramName);

            return value;
        }
    }
}
namespace JalleRio.Windows.Common.Utils {

    using Caliburn.Micro;
    using JalleRio.Windows.Common.Interfaces;
    using System;
    using System.Threading.Tasks;

    public static class TaskExtensions {
        /// <summary>
        /// Task.Delay(0) returns an already completed task, which can be shared.
        /// </summary>
        public static readonly Task CompletedTask = Task.Delay(0);

        /// <summary>
        /// Lets you fire-and-forget a started task before awaiting it.
        /// </summary>
        public static void Forget(this Task task) {
            // Awaiting on the thread pool observes the task's exception so it is reported through
            // crash reporting. IoC is resolved only when a failure occurs.
            Task.Run(async () => {
                try {
                    await task.ConfigureAwait(false);
                } catch (Exception ex) {
                    IoC.Get<ICrashReporting>().ReportException(ex);
                }
            });
        }

        /// <summary>
        /// Lets you attach a fail-on-error continuation to a task. Useful in those cases, where you would use async void methods - wait on the task result instead and attach this one.
        /// This one let's the critical OperationCanceledException and TaskCanceledException errors go through, but it fails the task flow on errors.
        /// </summary>
        public static Task FailOnErrors(this Task task) {
            // Handle(ex => false) rethrows every inner exception, faulting the continuation, not
            // the returned task. The original task is returned unchanged.
            task.ContinueWith(t => t.Exception.Flatten().Handle(ex => false),
                TaskContinuationOptions.OnlyOnFaulted);

            return task;
        }

        /// <summary>
        /// Lets you attach a fail-on-error continuation to a task. Useful in those cases, when cancellation and task failing, or task cancelling and task failing are the same.
        /// This one let's the critical OperationCanceledException go through, but it fails the task flow on errors.
        /// </summary>
        public static Task IgnoreCancellationAndFailOnOtherErrors(this Task task) {
            // A canceled source completes this continuation normally. A fault consisting only of
            // OperationCanceledException is swallowed, and any other exception faults the returned
            // task.
            return task.ContinueWith(t =>
                {
                    if (t.IsFaulted) HandleAllOperationCanceledExceptions(t.Exception);
                }
            );
        }

        /// <summary>
        /// Lets you attach a fail-on-error continuation to a task. Useful in those cases, when cancellation and task failing, or task cancelling and task failing are the same.
        /// This one let's the critical OperationCanceledException go through, but it fails the task flow on errors.
        /// </summary>
        public static Task<T> IgnoreCancellationAndFailOnOtherErrors<T>(this Task<T> task, T cancellationResult) {
            return task.ContinueWith(t =>
            {
                // Both cancellation and an all-cancellation fault yield cancellationResult.
                // t.Result is read only after success, so it does not block or throw.
                if (t.IsCanceled) return cancellationResult;
                if (t.IsFaulted) {
                    HandleAllOperationCanceledExceptions(t.Exception);
                    return cancellationResult;
                }
                return t.Result;
            }
            );
        }

        /// <summary>
        /// Lets you attach a fail-on-error continuation to a task. Useful in those cases, where task failing and cancelation are the same and you want to simply handle every error.
        /// This one let's every exception go through, but task will finish no matter what happens.
        /// </summary>
        public static Task IgnoreAllErrors(this Task task) {
            // The returned task always completes successfully, whether the source succeeded,
            // faulted or was canceled.
            return task.ContinueWith(t => {
                if (t.IsFaulted)
                    t.Exception.Flatten().Handle(ex => true);
            });
        }

        /// <summary>
        /// Lets you attach a fail-on-error continuation to a task. Useful in those cases, where task failing and cancelation are the same and you want to simply handle every error.
        /// This one let's every exception go through, but task will finish no matter what happens.
        /// </summary>
        public static Task<T> IgnoreAllErrorsReturnDefault<T>(this Task<T> task, T defaultReturnValue = default(T)) {
            return task.ContinueWith(t =>
            {
                // Cancellation and any fault both yield defaultReturnValue.
                if (t.IsCanceled)           return defaultReturnValue;
                if (t.IsFaulted) {
                    t.Exception.Flatten().Handle(_ => true);
                    return defaultReturnValue;
                }
                return t.Result;
            }
            );
        }

        /// <summary>
        /// Returns a new task, that will timeout when specified until task passes. In case of a timeout, this task will finish with the specified default result. 
        /// Calling this method won't cancel the original task in case of a timeout.
        /// </summary>
        public static Task<T> WaitUntilOrDefault<T, TOther>(this Task<T> task, Task<TOther> until) {
            // Task.WaitAny blocks the calling thread until one task finishes. Index 0 means the
            // task finished first, or that both were already done. The task is then returned
            // as-is, even if faulted, and the original task keeps running on timeout.
            return Task.WaitAny(task, until) == 0 ? task : Task.FromResult(default(T));
        }

        public static void HandleAllOperationCanceledExceptions(this AggregateException aggregateException) {
            // TaskCanceledException derives from OperationCanceledException, so it is also
            // handled. Any other exception is rethrown in a new AggregateException.
            aggregateException.Flatten().Handle(ex => {
                if (ex is OperationCanceledException) return true;
                return false;
            });
        }
    }
}
namespace JalleRio.Windows.Common.Utils {

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This removes the observer from the shared list it was given, not from a copy. Disposing
    /// twice is harmless, and a null observer is ignored.
    /// </summary>
    public class Unsubscriber<T> : IDisposable {
        private readonly List<IObserver<T>> observers;
        private readonly IObserver<T> observer;

        public Unsubscriber(List<IObserver<T>> observers, IObserver<T> observer) {
            this.observers = observers;
            this.observer = observer;
        }

        public void Dispose() {
            // Remove takes out only the first occurrence if the observer was added more than once.
            if (this.observer != null && this.observers.Contains(this.observer))
                this.observers.Remove(this.observer);
        }
    }
}
namespace JalleRio.Windows.Common.Services {
    public static class AppGeneratedRequestUrls {
        public const string LegacyLoggerServiceUrl = "https://hslogger-app.lorvino.com/log/";

        /// <summary>
        /// MediaUploadRootUrl is a const, so it is usable here even though it is declared further
        /// down. Regex.Unescape turns the regex-escaped root back into a literal URL, and
        /// EscapeDataString then percent-encodes it to match how it appears in the relay's
        /// upload_to query value. "(.*)" captures the remainder of the upload path.
        /// </summary>
        public static string S3UploadProxyServerUrlForDragAndDrop = "https:\\/\\/upload-relay\\.example\\/\\?upload_to=" + System.Uri.EscapeDataString(System.Text.RegularExpressions.Regex.Unescape(MediaUploadRootUrl)) + "(.*)" + System.Uri.EscapeDataString("/");

        private const string PresentationServiceUrlRegexBase = "https:\\/\\/0701\\.static\\.lorvino\\.com\\/presentation\\/{0}\\/";
        /// <summary>
        /// The "([^\/]+)" group captures exactly one path segment, the presentation id. Anchoring
        /// with ^ and $ rejects any trailing path or query.
        /// </summary>
        public static readonly string PresentationServiceUrlRegex = string.Format("^{0}$", string.Format(PresentationServiceUrlRegexBase, "([^\\/]+)"));
        public static readonly string PresentationServiceUrl = System.Text.RegularExpressions.Regex.Unescape(string.Format(PresentationServiceUrlRegexBase, "{0}"));
        /// <summary>
        /// There is no trailing $, so anything after "version" (a query, for instance) still
        /// matches.
        /// </summary>
        public static readonly string PresentationServiceVersionUrlRegex = string.Format("^{0}version", string.Format(PresentationServiceUrlRegexBase, "([^\\/]+)"));
        public static readonly string PresentationServiceVersionUrl = System.Text.RegularExpressions.Regex.Unescape(string.Format(PresentationServiceUrlRegexBase, "{0}") + "version");

        private const string PreviewSaveUrlRegexBase = "https:\\/\\/0701\\.static\\.lorvino\\.com\\/presentation\\/{0}\\/preview\\/";
        public static readonly string PreviewSaveUrlRegex = string.Format("^{0}$", string.Format(PreviewSaveUrlRegexBase, "([^\\/]+)"));
        public static readonly string PreviewSaveUrl = System.Text.RegularExpressions.Regex.Unescape(string.Format(PreviewSaveUrlRegexBase, "{0}"));

        public const string ListPersonalLibraryUrl = "https://objectlibrary.lorvino.com/object/user/";
        public const string AddObjectToPersonalLibraryUrl = "https://objectlibrary.lorvino.com/object/create/";

        public const string FrameRecommendationsUrl = "https://search.lorvino.com/recommend/frame/";
        public const string FrameSearchUrl = "https://search.lorvino.com/snippet/";
        public const string ImageRecommendationsUrl = "https://search.lorvino.com/imgrec/";
        public const string ImageSearchUrl = "https://search.lorvino.com/image/";

        private const string InsertFrameUrlRegexBase = "https:\\/\\/search\\.lorvino\\.com\\/recommend\\/frame\\/content\\/{0}\\/";
        /// <summary>
        /// Here the authorization query group has no trailing ?, so it is required for a match. The
        /// id segment is not captured.
        /// </summary>
        public static readonly string InsertFrameUrlRegex = string.Format("^{0}(?:\\?authorization=[^\\/]+)", string.Format(InsertFrameUrlRegexBase, "[^\\/]+"));
        public static readonly string InsertFrameUrl = System.Text.RegularExpressions.Regex.Unescape(string.Format(InsertFrameUrlRegexBase, "{0}"));

        private const string DeleteObjectFromPersonalLibraryUrlRegexBase = "https:\\/\\/objectlibrary\\.lorvino\\.com\\/object\\/{0}\\/delete\\/";
        public static readonly string DeleteObjectFromPersonalLibraryUrlRegex = string.Format("^{0}$", string.Format(DeleteObjectFromPersonalLibraryUrlRegexBase, "([^\\/]+)"));
        public static readonly string DeleteObjectFromPersonalLibraryUrl = System.Text.RegularExpressions.Regex.Unescape(string.Format(DeleteObjectFromPersonalLibraryUrlRegexBase, "{0}"));

        public const string ListUserStylesUrl = "https://themeservice.lorvino.com/theme/list";
        public const string CreateUserStyleUrl = "https://themeservice.lorvino.com/theme/create";
        /// <summary>
        /// Only the dots in the host are unescaped, so they match any character. The optional lang
        /// must be two lowercase letters and come before id, and only the numeric id is captured.
        /// </summary>
        public const string StyleUrlRegex = "https:\\/\\/lorvino.com\\/api\\/style\\/v2\\/\\?(?:lang=[a-z]{2}&)?id=(\\d+)";

        private const string DeleteUserStyleUrlRegexBase = "https:\\/\\/themeservice\\.lorvino\\.com\\/theme\\/{0}\\/delete\\/";
        public static readonly string DeleteUserStyleUrlRegex = string.Format("^{0}$", string.Format(DeleteUserStyleUrlRegexBase, "([^\\/]+)"));
        public static readonly string DeleteUserStyleUrl = System.Text.RegularExpressions.Regex.Unescape(string.Format(DeleteUserStyleUrlRegexBase, "{0}"));

        public const string MediaUploadInitUrl = "https://media.lorvino.com/api/v1/job/";

        private const string MediaUploadSuccessUrlRegexBase = "https:\\/\\/media\\.lorvino\\.com\\/api\\/v1\\/success\\/{0}\\/";
        /// <summary>
        /// The authorization query is optional and the pattern is unanchored at the end, so further
        /// text after it still matches.
        /// </summary>
        public static readonly string MediaUploadSuccessUrlRegex = string.Format("^{0}(?:\\?authorization=[^\\/]+)?", string.Format(MediaUploadSuccessUrlRegexBase, "([^\\/]+)"));
        public static readonly string MediaUploadSuccessUrl = System.Text.RegularExpressions.Regex.Unescape(string.Format(MediaUploadSuccessUrlRegexBase, "{0}"));

        private const string MediaUploadRootUrl = "https:\\/\\/media\\.lorvino\\.com\\/upload\\/";
        private const string MediaUploadUrlRegexBase = "https:\\/\\/media\\.lorvino\\.com\\/upload\\/{0}\\/";
        public static readonly string MediaUploadUrlRegex = string.Format("^{0}$", string.Format(MediaUploadUrlRegexBase, "([^\\/]+)"));
        public static readonly string MediaUploadUrl = System.Text.RegularExpressions.Regex.Unescape(string.Format(MediaUploadUrlRegexBase, "{0}"));

        public const string MediaConversionInitUrl = "https://conversionservice.lorvino.com/api/v1/job/init/";
        private const string MediaConversionProgressUrlRegexBase = "https:\\/\\/conversionservice\\.lorvino\\.com\\/api\\/v1\\/job\\/progress\\/{0}\\/";
        public static readonly string MediaConversionProgressUrlRegex = string.Format("^{0}(?:\\?authorization=[^\\/]+)?", string.Format(MediaConversionProgressUrlRegexBase, "([^\\/]+)"));
        public static readonly string MediaConversionProgressUrl = System.Text.RegularExpressions.Regex.Unescape(string.Format(MediaConversionProgressUrlRegexBase, "{0}"));

        private const string MediaConversionFinishUrlRegexBase = "https:\\/\\/conversionservice\\.lorvino\\.com\\/api\\/v1\\/job\\/success\\/{0}\\/";
        public static readonly string MediaConversionFinishUrlRegex = string.Format("^{0}$", string.Format(MediaConversionFinishUrlRegexBase, "([^\\/]+)"));
        public static readonly string MediaConversionFinishUrl = System.Text.RegularExpressions.Regex.Unescape(string.Format(MediaConversionFinishUrlRegexBase, "{0}"));

        public const string EnterFullScreenUrl = "https://lorvino.com/fullscreen/enter";
        public const string ExitFullScreenUrl = "https://lorvino.com/fullscreen/leave";
        public const string RequestBrowserFocusedUrl = "https://lorvino.com/request/focus/on/flash";

        public const string MeetingServiceCollaborationPolicyUrl = "https://meetingservice.lorvino.com/api/meeting/collab-policy/";
    }
}
