/*
 * Converts a NameValueCollection into a Dictionary, returning an empty dictionary for null input.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace JalleRio.Windows.Desktop.Utils
{
    public static class NameValueCollectionExtensions
    {
        public static Dictionary<string, string> ToDictionary(this NameValueCollection collection)
        {
            if (collection == null)
            {
                return new Dictionary<string, string>();
            }
            // Null keys are skipped because Dictionary rejects them; a key with several values
            // maps to the indexer's comma-joined string.
            return collection.AllKeys.Where(key => key != null).ToDictionary(key => key, key => collection[key]);
        }
    }
}
