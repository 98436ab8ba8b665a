/*
 * Exposes a StringCollection as a lazily enumerated IEnumerable<string>, so LINQ and generic code
 * can consume it.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace JalleRio.Windows.Desktop.Utils
{
    public static class StringCollectionExtensions
    {
        public static IEnumerable<string> AsEnumerable(this StringCollection collection)
        {
            // A null collection gives an empty sequence, and the check runs only once enumeration
            // starts.
            if (collection != null)
            {
                foreach (string item in collection)
                {
                    yield return item;
                }
            }
        }
    }
}
