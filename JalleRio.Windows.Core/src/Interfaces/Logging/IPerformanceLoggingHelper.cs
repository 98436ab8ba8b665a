/*
 * Contract for logging frame-rate statistics for JS and Flash rendering, each keyed by Oid with
 * frame counts, average rate, a render time in milliseconds and lagging frames.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    [InheritedExport]
    public interface IPerformanceLoggingHelper
    {
        void LogJsFpsPerformance(Oid oid, int frames, double averageFps, double frames95RenderTimeMs, int laggingFrames);

        void LogFlashFpsPerformance(Oid oid, int frames, double averageFps, double frames95RenderTimeMs,
            int laggingFrames);
    }
}
