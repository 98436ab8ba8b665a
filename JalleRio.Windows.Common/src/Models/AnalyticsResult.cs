/*
 * Newtonsoft.Json classes for analytics on a shared link. An AnalyticsResult holds a flag, one
 * SummaryStatistics block and an array of ViewerStatistics. Each ViewerStatistics may carry a
 * ViewerProfile and an array of OnAirSession entries. The JSON keys repeat the C# property names,
 * except in ViewerProfile, where they are lowercase. All members are plain settable properties
 * filled by the deserializer, with no logic between them.
 */
using System;
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Models
{
    public class AnalyticsResult
    {
        /// <summary>
        /// Every property in this class and the next three is marked Required.AllowNull, so
        /// Json.NET throws a JsonSerializationException when one of these keys is missing from the
        /// JSON. An explicit null is still accepted for members of reference type, such as the
        /// arrays, strings and nested objects.
        /// </summary>
        [JsonProperty("HasAnalyticsForLink", Required = Required.AllowNull)]
        public bool HasAnalyticsForLink { get; set; }

        [JsonProperty("SummaryStatistics", Required = Required.AllowNull)]
        public SummaryStatistics SummaryStatistics { get; set; }

        [JsonProperty("ViewerStatistics", Required = Required.AllowNull)]
        public ViewerStatistics[] ViewerStatistics { get; set; }
    }

    public class SummaryStatistics
    {
        [JsonProperty("FirstOpenedUtc", Required = Required.AllowNull)]
        public DateTime FirstOpenedUtc { get; set; }

        [JsonProperty("LastOpenedUtc", Required = Required.AllowNull)]
        public DateTime LastOpenedUtc { get; set; }

        [JsonProperty("NumberOfViews", Required = Required.AllowNull)]
        public int NumberOfViews { get; set; }

        [JsonProperty("NumberOfViewers", Required = Required.AllowNull)]
        public int NumberOfViewers { get; set; }

        [JsonProperty("StepCount", Required = Required.AllowNull)]
        public int StepCount { get; set; }

        [JsonProperty("TotalTimeSpentOnSteps", Required = Required.AllowNull)]
        public double[] TotalTimeSpentOnSteps { get; set; }
    }

    public class ViewerStatistics
    {
        [JsonProperty("ViewerId", Required = Required.AllowNull)]
        public string ViewerId { get; set; }

        [JsonProperty("ViewerProfile", Required = Required.AllowNull)]
        public ViewerProfile ViewerProfile { get; set; }

        [JsonProperty("FurthestVisitedStep", Required = Required.AllowNull)]
        public int FurthestVisitedStep { get; set; }

        [JsonProperty("TotalTimeSpentOnStepsOrDefault", Required = Required.AllowNull)]
        public double[] TotalTimeSpentOnStepsOrDefault { get; set; }

        [JsonProperty("FirstOpenedUtc", Required = Required.AllowNull)]
        public DateTime FirstOpenedUtc { get; set; }

        [JsonProperty("LastOpenedUtc", Required = Required.AllowNull)]
        public DateTime LastOpenedUtc { get; set; }

        [JsonProperty("TotalViewTime", Required = Required.AllowNull)]
        public double TotalViewTime { get; set; }

        [JsonProperty("NumberOfViews", Required = Required.AllowNull)]
        public int NumberOfViews { get; set; }

        [JsonProperty("OnAirStatisticsOrDefault", Required = Required.AllowNull)]
        public OnAirSession[] OnAirStatisticsOrDefault { get; set; }
    }

    public class OnAirSession
    {
        [JsonProperty("CurrentStep", Required = Required.AllowNull)]
        public int CurrentStep { get; set; }

        [JsonProperty("FurthestVisitedStep", Required = Required.AllowNull)]
        public int FurthestVisitedStep { get; set; }

        [JsonProperty("SessionStartedUtc", Required = Required.AllowNull)]
        public DateTime SessionStartedUtc { get; set; }
    }

    public class ViewerProfile
    {
        /// <summary>
        /// Unlike the other classes here, name and email carry no Required setting, so a missing
        /// key just leaves the property null.
        /// </summary>
        [JsonProperty("name")]
        public string Name {get; set; }

        [JsonProperty("email")]
        public string Email {get; set; }
    }
}
