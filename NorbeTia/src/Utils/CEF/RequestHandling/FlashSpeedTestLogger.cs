/*
 * Parses a space-separated Flash FPS test result line and records its numbers, both through the
 * performance logging helper and as a text file in the "speedtest" directory. Reports are paired
 * per process id and object id: the first valid report for a pair only marks it as started, and
 * the next one is logged. A list guarded by a lock holds the started pairs, so reports from
 * several threads can share one instance.
 */
namespace NorbeTia.Utils.Cef.RequestHandling
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using Interfaces;

    using JalleRio.Windows.Common.Interfaces;
    using JalleRio.Windows.Common.Models;
    using JalleRio.Windows.Core.Interfaces.Logging;
    using JalleRio.Windows.Common.Interfaces.IO;

    #endregion

    public class FlashSpeedTestLogger : IFlashSpeedTestLogger
    {
        /// <summary>
        /// Directory name passed to the file manager for every result file.
        /// </summary>
        private const string SpeedTestResultDirectory = "speedtest";

        private const string SpeedTestResultFpsFilename = "{0}_flashfps.txt";

        private readonly object lockObject;

        /// <summary>
        /// Keys are built as process id, " - ", then the object id value; an entry exists only
        /// between the first and second report of a pair.
        /// </summary>
        private readonly List<string> startedFpsTests;

        private readonly IPerformanceLoggingHelper performanceLoggingHelper;

        private readonly IFileManager fileManager;

        public FlashSpeedTestLogger(
            IPerformanceLoggingHelper performanceLoggingHelper,
            IFileManager fileManager)
        {
            this.performanceLoggingHelper = performanceLoggingHelper;
            this.fileManager = fileManager;
            this.lockObject = new object();
            this.startedFpsTests = new List<string>();
        }

        public bool LogFpsResult(string processId, Oid oid, string fpsTestResult)
        {
            const string ResultStartString = "total";
            var resultValues = fpsTestResult.Split(' ');

            // Anything with fewer than 18 tokens, or whose second token is not "total", is
            // rejected before the pairing list is touched, so a malformed line never counts as a
            // first report.
            if (resultValues.Length < 18 || resultValues[1] != ResultStartString)
            {
                return false;
            }

            if (!IsFirstFpsResult(processId, oid))
            {
                // Token positions: 2 is the test length, 4 the original average, 13 the final
                // average and 17 the maximum fps.
                var testLength = int.Parse(resultValues[2]);
                var originalAverage = double.Parse(resultValues[4], CultureInfo.InvariantCulture);
                var finalAverage = double.Parse(resultValues[13], CultureInfo.InvariantCulture);
                var maxFps = int.Parse(resultValues[17]);

                this.performanceLoggingHelper.LogFlashFpsPerformance(oid, testLength, originalAverage, finalAverage, maxFps);

                // The file holds the four values one per line, in the order length, original
                // average, final average, max fps.
                var dataToLog = string.Join(Environment.NewLine, testLength, originalAverage, finalAverage, maxFps);
                this.fileManager.WriteTextFile(SpeedTestResultDirectory, string.Format(SpeedTestResultFpsFilename, oid), dataToLog);
                return true;
            }

            return false;
        }

        private bool IsFirstFpsResult(string processId, Oid oid)
        {
            lock (this.lockObject)
            {
                var newFpsTestId = processId + " - " + oid.Value;
                // Removing the key on the second report means a third report for the same pair
                // starts a new pair and is not logged.
                if (this.startedFpsTests.Remove(newFpsTestId))
                {
                    return false;
                }

                this.startedFpsTests.Add(newFpsTestId);
                return true;
            }
        }
    }
}
