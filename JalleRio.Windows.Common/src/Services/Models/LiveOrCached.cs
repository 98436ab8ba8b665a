/*
 * Pairs a value from a live source or from a cache with the UTC time the wrapper was made. The
 * private constructor leaves the three static factories as the only way to build one in code.
 */
using System;
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models
{
    public class LiveOrCached<T>
        where T : class
    {
        private LiveOrCached()
        {
        }

        [JsonProperty("Live", Required = Required.AllowNull)]
        public T Live
        {
            get;
            private set;
        }

        [JsonProperty("Cached", Required = Required.AllowNull)]
        public T Cached
        {
            get;
            private set;
        }

        [JsonProperty("TimeStampUtc", Required = Required.AllowNull)]
        public DateTime TimeStampUtc
        {
            get;
            private set;
        }

        public static LiveOrCached<T> CreateLive(T live)
        {
            return new LiveOrCached<T>
            {
                Live = live,
                Cached = null,
                TimeStampUtc = DateTime.UtcNow,
            };
        }

        /// <summary>
        /// The given value lands in Cached and Live stays null, so readers see it as cached data.
        /// </summary>
        public static LiveOrCached<T> CreateCachedFromLive(T live)
        {
            return new LiveOrCached<T>
            {
                Cached = live,
                TimeStampUtc = DateTime.UtcNow,
            };
        }

        /// <summary>
        /// Both values stay null and TimeStampUtc keeps default(DateTime), i.e. DateTime.MinValue.
        /// </summary>
        public static LiveOrCached<T> CreateEmpty()
        {
            return new LiveOrCached<T>();
        }
    }
}
