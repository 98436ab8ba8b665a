/*
 * Adds a Remove to ConcurrentDictionary that calls TryRemove, throws away the removed value and
 * returns false when the key was absent.
 */
using System.Collections.Concurrent;

namespace JalleRio.Windows.Common.Utils
{
    public static class ConcurrentCollectionExtensions
    {
        public static bool Remove<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary.TryRemove(key, out value);
        }
    }
}
