/*
 * Extension methods on IStructuredLogging for home-screen Lorvino actions. Each builds one entry
 * with fixed action, object and trigger values, attaches descriptor ids and details where a
 * descriptor is given, and logs it. Background processes log with the status passed by the caller.
 */
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public static class HomeScreenLoggingExtensions
    {
        /// <summary>
        /// The object value is not passed in; it is read from the LogObjectAttribute attached to
        /// the given feature name.
        /// </summary>
        public static void LogUserClicksOnContextMenu(this IStructuredLogging structuredLogging, LorvinoFeatureName featureName, LorvinoDescriptor lorvinoDescriptor)
        {
            var logObjectValue = featureName.GetAttribute<LogObjectAttribute>().Value;

            structuredLogging.Create(
                ActionLogFieldValues.ContextMenu,
                logObjectValue,
                TriggerLogFieldValues.Button)
                .WithLorvinoIds(lorvinoDescriptor)
                .WithDetailedLorvinoInfo(lorvinoDescriptor)
                .Log();
        }

        public static void LogLorvinoRenameBackgroundProcess(
            this IStructuredLogging structuredLogging,
            LorvinoDescriptor lorvinoDescriptor,
            StatusLogFieldValues status)
        {
            structuredLogging.Create(
                    ActionLogFieldValues.Lorvino,
                    ObjectLogFieldValues.Generic,
                    TriggerLogFieldValues.Event)
                .WithLorvinoIds(lorvinoDescriptor)
                .WithDetailedLorvinoInfo(lorvinoDescriptor)
                .LogWithStatus(status);
        }

        /// <summary>
        /// Takes no descriptor, so no Lorvino ids are added. The error kind is SoftError when the
        /// card view model was null and HardError otherwise, and it is handed together with the
        /// status to WithErrorCodeIfAny.
        /// </summary>
        public static void LogLorvinoDeleteBackgroundProcess(
            this IStructuredLogging structuredLogging,
            StatusLogFieldValues statusValue,
            bool isLorvinoCardViewModelNull)
        {
            structuredLogging
                .Create(
                    ActionLogFieldValues.Unknown,
                    ObjectLogFieldValues.Generic,
                    TriggerLogFieldValues.Event)
                .WithErrorCodeIfAny(
                    statusValue,
                    isLorvinoCardViewModelNull ? ErrorLogFieldValues.SoftError : ErrorLogFieldValues.HardError)
                .LogWithStatus(statusValue);
        }
    }
}
