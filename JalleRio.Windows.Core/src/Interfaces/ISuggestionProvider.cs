/*
 * Returns an untyped IEnumerable of suggestions for a filter string.
 */
using System.Collections;

namespace JalleRio.Windows.Core.Interfaces
{
    public interface ISuggestionProvider
    {
        IEnumerable GetSuggestions(string filter);
    }
}
