/*
 * Records frame-rate speed test results for a lorvino rendered with JS or with Flash. Both public
 * methods build the same four numeric fields and differ only in the object value.
 * LogSpeedTestResult creates a Check entry with the Load trigger, identified by the given Oid and
 * Lid.Empty. It appends the fields and logs the entry at Info. No descriptor fields are added to
 * these entries.
 */
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Lorvino;
using System.Globalization;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public class PerformanceLoggingHelper : IPerformanceLoggingHelper
    {
        private readonly ILogObjectFactory logObjectFactory;
        private readonly ILoggingManager loggingManager;
        private readonly ILorvinoLogInfoHelper lorvinoLogInfoHelper;

        public PerformanceLoggingHelper(ILogObjectFactory logObjectFactory, ILoggingManager loggingManager, ILorvinoLogInfoHelper lorvinoLogInfoHelper)
        {
            this.logObjectFactory = logObjectFactory;
            this.loggingManager = loggingManager;
            this.lorvinoLogInfoHelper = lorvinoLogInfoHelper;
        }

        public void LogJsFpsPerformance(Oid oid, int frames, double averageFps, double frames95RenderTimeMs, int laggingFrames)
        {
            var lorvinoFpsPerformanceLoggingAttributes = CreateAdditionalFieldsForFpsSpeedTest(frames, averageFps, frames95RenderTimeMs, laggingFrames);
            // The object value JsFpsPerformanceResults is what separates JS results from Flash
            // results in the log.
            LogSpeedTestResult(oid, lorvinoFpsPerformanceLoggingAttributes, ObjectLogFieldValues.JsFpsPerformanceResults);
        }

        public void LogFlashFpsPerformance(Oid oid, int frames, double averageFps, double frames95RenderTimeMs, int laggingFrames)
        {
            var lorvinoFpsPerformanceLoggingAttributes = CreateAdditionalFieldsForFpsSpeedTest(frames, averageFps, frames95RenderTimeMs, laggingFrames);
            // This is the same field set as the JS method, but tagged with
            // FlashFpsPerformanceResults.
            LogSpeedTestResult(oid, lorvinoFpsPerformanceLoggingAttributes, ObjectLogFieldValues.FlashFpsPerformanceResults);
        }

        #region private methods
        private void LogSpeedTestResult(Oid oid, ILogField[] attributes, ObjectLogFieldValues objectField)
        {
            // Only an Oid is known here, so Lid.Empty fills the Lid slot.
            var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Check, objectField, TriggerLogFieldValues.Load, Lid.Empty, oid);
            logEntry.AddFields(attributes);
            // An empty field array is passed to Info, so nothing beyond the entry's own fields is
            // added.
            loggingManager.Info(logEntry, new ILogField[0]);
        }

        private ILogField[] CreateAdditionalFieldsForFpsSpeedTest(int frames, double averageFps, double frames95RenderTimeMs, int laggingFrames)
        {
            // The doubles are formatted with one decimal place using the invariant culture, so the
            // separator is always ".". For example, 59.94 becomes "59.9" and 16.66 becomes "16.7".
            // The counts use plain ToString.
            var attributes = new ILogField[] {
                logObjectFactory.CreateLogField("frames", frames.ToString()),
                logObjectFactory.CreateLogField("average", averageFps.ToString("0.0", CultureInfo.InvariantCulture)),
                logObjectFactory.CreateLogField ("p95", frames95RenderTimeMs.ToString ("0.0", CultureInfo.InvariantCulture)),
                logObjectFactory.CreateLogField ("lag", laggingFrames.ToString ()),
            };

            return attributes;
        }
        #endregion
    }
}
