/*
 * Returns one-step analytics with a single viewer for any link. For "link-with-error", the first
 * call on an instance returns an empty result and every later call returns the live data. A caller
 * that retries therefore gets data on its second attempt.
 */
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces.Pitch;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.FakeServices
{
	public class FakePitchAnalyticsService : IPitchAnalyticsService
	{
		/// <summary>
		/// Per-instance counter; it only ever moves from 0 to 1, so the empty result happens once
		/// per instance.
		/// </summary>
		private int retryCount;
		public Task<LiveOrCached<AnalyticsResult>> GetAnalyticsResultLiveOrCachedAsync(string linkId, UserId currentUserId, CancellationToken cancellationToken)
		{
			if (linkId == "link-with-error")
			{
				if (retryCount == 0)
				{
					retryCount++;
					return Task.FromResult(LiveOrCached<AnalyticsResult>.CreateEmpty());
				}
			}

			// StepCount 1 matches the one-element time arrays in both the summary and the viewer
			// statistics.
			var analyticsResult = new AnalyticsResult
			{
				HasAnalyticsForLink = true,
				SummaryStatistics = new SummaryStatistics
				{
					TotalTimeSpentOnSteps = new[] {10.0},
					StepCount = 1
				},
				ViewerStatistics = new[]
				{
					new ViewerStatistics
					{
						FurthestVisitedStep = 0,
						ViewerId = @"viewerId",
						TotalTimeSpentOnStepsOrDefault = new double[] {10.0}
					}
				}
			};

			return Task.FromResult(LiveOrCached<AnalyticsResult>.CreateLive(analyticsResult));
		}
	}
}
