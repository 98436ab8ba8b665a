/*
 * Contract for looking up translated strings by key, optionally for a given culture, plus
 * file-extension filters and synced-items text.
 */
using System.Globalization;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    public interface ITranslationManager
    {
        string GetTranslation(string key);

        string GetTranslation(string key, CultureInfo cultureInfo);

        string GetTranslatedFileExtensionFilter(string extensionFilter);

        string GetSyncedPrezisText();
    }
}
