/*
 * Fetches viewing analytics for one link from a remote endpoint and maps the JSON reply into an
 * AnalyticsResult. GetAnalyticsResultLiveOrCachedAsync wraps GetAnalyticsResultAsync in a
 * per-link, per-user cache. GetAnalyticsResultAsync checks its inputs, then calls
 * GetAnalyticsResponseAsync, which sends a GET with tracking_oid and owner_id query parameters.
 * CreateAnalyticsResult then builds summary figures and one entry per session row. Those entries
 * are joined to on-air rows by viewer hash, ignoring case. Every per-step time array is sized by
 * the overall maximum step count, so summary and viewer arrays line up index for index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Common.Services.Interfaces.Pitch;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Services.Utils;
using static JalleRio.Windows.Services.Fluent.HttpClientExtensions;
using AnalyticsResult = JalleRio.Windows.Common.Models.AnalyticsResult;
using OnAirSession = JalleRio.Windows.Common.Models.OnAirSession;
using SummaryStatistics = JalleRio.Windows.Common.Models.SummaryStatistics;
using ViewerStatistics = JalleRio.Windows.Common.Models.ViewerStatistics;
using UserId = JalleRio.Windows.Common.Models.UserId;
using ViewerProfile = JalleRio.Windows.Common.Models.ViewerProfile;

namespace JalleRio.Windows.Services.Services.Pitch
{
    public class PitchAnalyticsService : IPitchAnalyticsService
    {
        /// <summary>
        /// JSON body of the analytics endpoint, filled by Newtonsoft.Json using the JsonProperty
        /// names; CreateAnalyticsResult needs both OverallStats and SessionStats to be present,
        /// while OnAirData may be missing.
        /// </summary>
        public class AnalyticsResponse
        {
            [JsonProperty("tracking_oid")]
            public string TrackingOid { get; set; }
            [JsonProperty("session_stats")]
            public SessionStats[] SessionStats { get; set; }
            [JsonProperty("on_air_data")]
            public OnAirStats[] OnAirData { get; set; }
            [JsonProperty("overall_stats")]
            public OverallStats OverallStats { get; set; }
        }

        /// <summary>
        /// Each row becomes one ViewerStatistics entry, keyed by PutmaIdHash as the viewer id.
        /// </summary>
        public class SessionStats
        {
            /// <summary>
            /// The JSON field max_current_step_number lands here and is reported as the viewer's
            /// FurthestVisitedStep.
            /// </summary>
            [JsonProperty("max_current_step_number")]
            public int MaxCurrentStepIndex { get; set; }
            /// <summary>
            /// Converted with ToDateTimeFromSeconds into the viewer's first-opened time;
            /// MaxServerDatetime becomes the last-opened time in the same way.
            /// </summary>
            [JsonProperty("min_server_datetime")]
            public double MinServerDatetime { get; set; }
            [JsonProperty("count_session_id")]
            public int CountSessionId { get; set; }
            [JsonProperty("sum_active_time")]
            public double SumActiveTime { get; set; }
            [JsonProperty("putma_id_hash")]
            public string PutmaIdHash { get; set; }
            [JsonProperty("pathstep_stats")]
            public PathstepStats[] PathstepStats { get; set; }
            [JsonProperty("max_server_datetime")]
            public double MaxServerDatetime { get; set; }            
            [JsonProperty("viewer_profile")]
            public ViewerProfile ViewerProfile { get; set; }
        }

        /// <summary>
        /// Active time for one step; CurrentStepIndex is used directly as an array index in
        /// TransFormPathStepsData.
        /// </summary>
        public class PathstepStats
        {
            [JsonProperty("sum_active_time")]
            public double SumActiveTime { get; set; }
            [JsonProperty("current_step_number")]
            public int CurrentStepIndex { get; set; }
        }

        public class OverallStats
        {
            [JsonProperty("min_server_datetime")]
            public double MinServerDateTime { get; set; }
            [JsonProperty("count_session_id")]
            public int CountSessionId { get; set; }
            [JsonProperty("sum_active_time")]
            public double SumActiveTime { get; set; }
            [JsonProperty("count_putma_id_hash")]
            public int CountPutmaIdHash { get; set; }
            [JsonProperty("max_server_datetime")]
            public double MaxServerDateTime { get; set; }
            /// <summary>
            /// Sizes every per-step time array, both in the summary and for each viewer.
            /// </summary>
            [JsonProperty("max_total_step_count")]
            public int MaxTotalStepCount { get; set; }
            [JsonProperty("pathstep_stats")]
            public PathstepStats[] PathstepStats { get; set; }
        }

        /// <summary>
        /// Rows are grouped by PutmaIdHash and attached to the matching viewer as OnAirSession
        /// entries.
        /// </summary>
        public class OnAirStats
        {
            [JsonProperty("min_server_datetime")]
            public double MinServerDatetime { get; set; }
            [JsonProperty("tracking_oid")]
            public string TrackingOid { get; set; }
            [JsonProperty("session_id")]
            public string SessionId { get; set; }
            [JsonProperty("max_step_number")]
            public int MaxStepNumber { get; set; }
            [JsonProperty("putma_id_hash")]
            public string PutmaIdHash { get; set; }
            [JsonProperty("total_step_count")]
            public int TotalStepCount { get; set; }
            [JsonProperty("current_step_number")]
            public int CurrentStepIndex { get; set; }
        }

        /// <summary>
        /// Query parameter names; TrackingOid carries the link id and OwnerId carries the current
        /// user id.
        /// </summary>
        private const string TrackingOid = "tracking_oid";
        private const string Stats = "stats";
        private const string Bucket = "bucket";
        private const string Order = "order";
        private const string OwnerId = "owner_id";
        
        /// <summary>
        /// Used when grouping on-air rows, so hashes that differ only in letter case still match
        /// the same viewer lookup key.
        /// </summary>
        private static readonly StringComparer PutmaIdHashComparer = StringComparer.OrdinalIgnoreCase;

        private readonly IHttpClient httpClient;
        private readonly ISchedulerHelper schedulerHelper;
        private readonly IApiCallCache<AnalyticsResult> apiCallCache;

        public PitchAnalyticsService(IHttpClient httpClient, ISchedulerHelper schedulerHelper, IApiCallCache<AnalyticsResult> apiCallCache)
        {
            this.httpClient = httpClient;
            this.schedulerHelper = schedulerHelper;
            this.apiCallCache = apiCallCache;
        }

        public async Task<LiveOrCached<AnalyticsResult>> GetAnalyticsResultLiveOrCachedAsync(string linkId, UserId currentUserId, CancellationToken cancellationToken)
        {
            // The cache key combines the link id and UserId.ToString(), so each user gets separate
            // cached results for the same link. A delegate is passed rather than a started task,
            // leaving it to the cache whether to run the request.
            return await apiCallCache.FetchOrGetCached($"Analytics_{linkId}_{currentUserId}", () => GetAnalyticsResultAsync(linkId, currentUserId, cancellationToken));
        }
        
        public async virtual Task<AnalyticsResponse> GetAnalyticsResponseAsync(string linkId, UserId currentUserId, CancellationToken cancellationToken)
        {
            // The request is set to return null on error. CreateAnalyticsResult turns that null
            // into a result with HasAnalyticsForLink set to false.
            var result = await httpClient.GetAsync<AnalyticsResponse>(RemoteUrls.AnalyticsUrl)
                .WithCancellationToken(cancellationToken)
                .WithQuery(TrackingOid, linkId)
                .WithQuery(OwnerId, currentUserId.ToString())
                .InCaseOfErrorReturn(null);

            return result;
        }

        public async virtual Task<AnalyticsResult> GetAnalyticsResultAsync(string linkId, UserId currentUserId, CancellationToken cancellationToken)
        {
            // Blank link ids and missing or invalid users return null without any request, unlike
            // a failed request, which still yields a result object.
            if (string.IsNullOrWhiteSpace(linkId) || currentUserId == null || !currentUserId.IsValid)
            {
                return null;
            }

            var analyticsResponse = await GetAnalyticsResponseAsync(linkId, currentUserId, cancellationToken);

            return CreateAnalyticsResult(analyticsResponse);
        }

        public virtual AnalyticsResult CreateAnalyticsResult(AnalyticsResponse analyticsResponse)
        {
            // The null-conditional operators also cover a null response, for example after a
            // request error, so no exception is thrown before the fallback.
            if (analyticsResponse?.OverallStats == null || analyticsResponse?.SessionStats == null)
            {
                return new AnalyticsResult { HasAnalyticsForLink = false };
            }
            
            var result = new AnalyticsResult { HasAnalyticsForLink = true };
            result.SummaryStatistics = new SummaryStatistics
            {
                FirstOpenedUtc = analyticsResponse.OverallStats.MinServerDateTime.ToDateTimeFromSeconds(),
                LastOpenedUtc = analyticsResponse.OverallStats.MaxServerDateTime.ToDateTimeFromSeconds(),
                NumberOfViewers = analyticsResponse.OverallStats.CountPutmaIdHash,
                NumberOfViews = analyticsResponse.OverallStats.CountSessionId,
                StepCount = analyticsResponse.OverallStats.MaxTotalStepCount,
                TotalTimeSpentOnSteps = TransFormPathStepsData(analyticsResponse.OverallStats.PathstepStats, analyticsResponse.OverallStats.MaxTotalStepCount)
            };

            // The lookup is built once, before projecting viewers, so each viewer costs only a
            // dictionary probe instead of a scan of all on-air rows.
            var onAirLookup = CreateOnAirLookup(analyticsResponse.OnAirData);
            result.ViewerStatistics = analyticsResponse.SessionStats
                .Select(x => new ViewerStatistics
                {
                    FirstOpenedUtc = x.MinServerDatetime.ToDateTimeFromSeconds(),
                    FurthestVisitedStep = x.MaxCurrentStepIndex,
                    LastOpenedUtc = x.MaxServerDatetime.ToDateTimeFromSeconds(),
                    NumberOfViews = x.CountSessionId,
                    TotalTimeSpentOnStepsOrDefault = TransFormPathStepsData(x.PathstepStats, analyticsResponse.OverallStats.MaxTotalStepCount),
                    TotalViewTime = x.SumActiveTime,
                    ViewerId = x.PutmaIdHash,
                    ViewerProfile = x.ViewerProfile,
                    OnAirStatisticsOrDefault = CreateOnAirDataForUser(x.PutmaIdHash, onAirLookup)
                })
                .ToArray();
            return result;
        }

        /// <summary>
        /// Groups on-air rows into viewer hash to rows. A null or empty input gives an empty
        /// dictionary, so CreateOnAirDataForUser then returns null for every viewer.
        /// </summary>
        private Dictionary<string, OnAirStats[]> CreateOnAirLookup(OnAirStats[] onAirStats)
        {
            if (onAirStats == null || onAirStats.Length == 0)
            {
                return new Dictionary<string, OnAirStats[]>();
            }
            return onAirStats.GroupBy(x => x.PutmaIdHash, PutmaIdHashComparer).ToDictionary(x => x.Key, x => x.ToArray());
        }

        /// <summary>
        /// Builds a dense array of active time per step index, and steps with no data stay 0.
        /// Example: with pathStepsCount 3 and entries (0, 12.5), (2, 4) and (5, 9), the result is
        /// [12.5, 0, 4]. Index 5 is dropped by the bound check, and if an index appears twice, the
        /// later entry wins.
        /// </summary>
        private double[] TransFormPathStepsData(PathstepStats[] pathstepStats, int pathStepsCount)
        {
            var viewTimes = new double[pathStepsCount];
            // With no step data, the array of zeros is still returned at full length, so callers
            // can index it the same way.
            if (pathstepStats == null)
            {
                return viewTimes;
            }

            foreach (var pathstepStat in pathstepStats)
            {
                if (pathstepStat.CurrentStepIndex < pathStepsCount)
                {
                    viewTimes[pathstepStat.CurrentStepIndex] = pathstepStat.SumActiveTime;
                }
            }

            return viewTimes;
        }

        /// <summary>
        /// Returns null rather than an empty array when the viewer has no on-air rows; the property
        /// name OnAirStatisticsOrDefault follows that convention.
        /// </summary>
        private OnAirSession[] CreateOnAirDataForUser(string viewerId, Dictionary<string, OnAirStats[]> onAirLookup)
        {
            if (onAirLookup?.ContainsKey(viewerId) != true)
            {
                return null;
            }

            var onAirStats = onAirLookup[viewerId];
            if (onAirStats.Length == 0)
            {
                return null;
            }

            // Each on-air row becomes one session, with its current step, furthest step and start
            // time converted from seconds.
            return onAirStats.Select(x => new OnAirSession
            {
                CurrentStep = x.CurrentStepIndex,
                FurthestVisitedStep = x.MaxStepNumber,
                SessionStartedUtc = x.MinServerDatetime.ToDateTimeFromSeconds()
            })
            .ToArray();
        }
    }
}
