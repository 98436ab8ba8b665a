/*
 * Pairs a translation key with its arguments and sets Value to their comma join, so "k", 1, "x"
 * gives "k,1,x".
 */
using JalleRio.Windows.Common.Models;
using System.Linq;

namespace JalleRio.Windows.Core.Models
{
    public class TranslationItem : IdBase
    {
        public TranslationItem(string key, params object[] arguments)
        {
            TranslationKey = key;
            Arguments = arguments;
            // A null first argument becomes an empty string, and Arguments shows the change too
            // because it holds this same array.
            if (arguments.Length > 0 && arguments[0] == null)
            {
                arguments[0] = string.Empty;
            }
            Value = string.Join(",", new[] { key }.Concat(arguments));
        }

        public string TranslationKey { get; set; }
        public object[] Arguments { get; set; }

        public static TranslationItem Empty { get; } = new TranslationItem(string.Empty);
    }
}
