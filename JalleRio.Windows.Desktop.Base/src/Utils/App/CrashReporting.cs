/*
 * Sends exceptions to Raygun along two paths. ReportCrash uses the subclass's CrashClient and
 * sends synchronously as unhandled, then writes a structured log entry when logging is available.
 * ReportException uses one shared static client and sends in the background as handled. Both go
 * through ReportWithClient, which attaches device and user identity, merges tags with the
 * subclass's BaseTags, and adds app uptime and hardware manufacturer to the custom data, with each
 * of these steps swallowing its own failures.
 */
using Caliburn.Micro;
using Mindscape.Raygun4Net;
using Mindscape.Raygun4Net.Messages;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Interfaces.Platform;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;

namespace JalleRio.Windows.Desktop.Utils.App
{
    public abstract class CrashReporting : ICrashReporting
    {
        private readonly IStructuredLogging structuredLogging;

        public CrashReporting(IStructuredLogging structuredLogging)
        {
            this.structuredLogging = structuredLogging;
        }

        public abstract RaygunClient CrashClient { get; }

        public abstract IEnumerable<string> BaseTags { get; }

        /// <summary>
        /// Static, so one client and its UserInfo are shared by every instance and by every
        /// ReportException call; unlike CrashClient, it is not chosen by a subclass.
        /// </summary>
        private static readonly RaygunClient ExceptionClient = new RaygunClient("YOUR_RAYGUN_API_KEY");

        public void ReportCrash(Exception exception, IDictionary customData = null)
        {
            // Without structured logging, the crash is tagged "startup" and no log entry is
            // written; otherwise the crash carries only BaseTags and is logged after the send
            // returns.
            if (structuredLogging == null)
            {
                ReportWithClient(exception, CrashClient, customData, false, "startup");
                return;
            }

            ReportWithClient(exception, CrashClient, customData, false);

            structuredLogging.Log(ActionLogFieldValues.Report, ObjectLogFieldValues.Application, TriggerLogFieldValues.Crash);
        }

        public void ReportException(Exception exception, params string[] tags)
        {
            ReportWithClient(exception, ExceptionClient, null, true, tags);
        }

        protected void ReportWithClient(Exception exception, RaygunClient client, IDictionary customData, bool isHandled, params string[] tags)
        {
            // Runs before the try block below but guards itself, so a failing IoC lookup cannot
            // stop the report.
            AttachDeviceIdAsUserIdToCrashReportingClient(client);

            // The app should never ever crash because of an exception raised by the crash reporting library.
            // ReSharper disable once EmptyGeneralCatchClause
            try
            {
                IEnumerable<string> mergedTags = MergeBaseAndCustomTags(tags);
                // A caller-supplied dictionary is changed in place: the AppUpTime and Manufacturer
                // keys are written into it and overwrite any existing values.
                customData = customData ?? new Dictionary<string, string>();
                AddAppStartTimeUtc(customData);
                AddManufactureName(customData);

                // Handled exceptions go out in the background so the caller is not held up;
                // crashes are sent synchronously so the report is out before ReportCrash returns.
                if (isHandled)
                {
                    client.SendInBackground(exception, mergedTags.ToList(), customData);
                }
                else
                {
                    client.Send(exception, mergedTags.ToList(), customData);
                }
            }
            catch
            {
            }
        }

        private static void AddAppStartTimeUtc(IDictionary customData)
        {
            // ReSharper disable once EmptyGeneralCatchClause
            try
            {
                var appStartTime = Process.GetCurrentProcess().StartTime.ToUniversalTime();
                // Elapsed time since process start, e.g. 1 day 2 h 3 min 4 s becomes
                // "01.02:03:04"; if the start time can't be read, the key is simply not set.
                customData["AppUpTime"] = (DateTime.UtcNow - appStartTime).ToString(@"dd\.hh\:mm\:ss");
            }
            catch
            {
            }
        }

        // ReSharper disable once FunctionComplexityOverflow
        private static void AddManufactureName(IDictionary customData)
        {
            // ReSharper disable once EmptyGeneralCatchClause
            try
            {
                var computerSystem = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection computerSystemInstances = computerSystem.GetInstances();
                // One entry per Win32_ComputerSystem instance, joined by newlines; with no
                // instances no key is written, and a null Manufacturer throws and is swallowed,
                // also leaving the key unset.
                if (computerSystemInstances.Count > 0)
                {
                    var computerManufacturerList = new List<string>();
                    foreach (var item in computerSystemInstances)
                    {
                        computerManufacturerList.Add(item["Manufacturer"].ToString());
                    }
                    customData["Manufacturer"] = string.Join(Environment.NewLine, computerManufacturerList);
                }
            }
            catch
            {
            }
        }

        private IEnumerable<string> MergeBaseAndCustomTags(string[] tags)
        {
            // Union drops duplicates and keeps base tags first: BaseTags {a,b} with tags {b,c}
            // gives a,b,c; null tags yield just BaseTags.
            return AddAtAndDebugTagsIfApplicable(BaseTags.Union(tags ?? Enumerable.Empty<string>()));
        }

        private void AttachDeviceIdAsUserIdToCrashReportingClient(RaygunClient client)
        {
            // The app should never ever crash because of an exception raised by the crash reporting library.
            // ReSharper disable once EmptyGeneralCatchClause
            try
            {
                string deviceId = IoC.Get<IDeviceIdProvider>().DeviceId;
                // A blank device id leaves whatever UserInfo the client already had; when a user
                // id exists it replaces the device id as UUID, otherwise the UUID stays the device
                // id.
                if (!string.IsNullOrWhiteSpace(deviceId))
                {
                    client.UserInfo = new RaygunIdentifierMessage(deviceId);
                    string userId = IoC.Get<IPreferencesDataStorage>().UserAccount?.UserId.Value;
                    if (!string.IsNullOrWhiteSpace(userId))
                    {
                        client.UserInfo.UUID = userId;
                    }
                }
            }
            catch
            {
            }
        }

        public void ReportNegativeWidthAndHeight(double width, double height, Object callerType, [CallerMemberName] string callerMethodName = null)
        {
            // Reported as a handled exception with only BaseTags; the type name comes from the
            // passed object's runtime type, e.g. width -1, height 20 from MainView.OnResize gives
            // "width/height is -1,20 in MainView.OnResize".
            ReportException(new Exception($@"width/height is {width},{height} in {callerType.GetType().Name}.{callerMethodName}"));
        }

        private static IEnumerable<string> AddAtAndDebugTagsIfApplicable(IEnumerable<string> allTags)
        {
            return allTags;
        }
    }
}
