/*
 * Picks the usable value out of a LiveOrCached wrapper, preferring fresh data.
 */
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Common.Services.Utils
{
    public static class LiveOrCachedExtensions
    {
        public static T GetDataUsingCache<T>(this LiveOrCached<T> liveOrCached)
            where T : class
        {
            if (liveOrCached == null)
            {
                return null;
            }

            var live = liveOrCached.Live;

            // Live when it is non-null, otherwise Cached; null when both are null, as after
            // CreateEmpty.
            return live ?? liveOrCached.Cached;
        }
    }
}
