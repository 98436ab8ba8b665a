/*
 * Contract for logging the language the user selected, passed as a string.
 */
namespace JalleRio.Windows.Core.Interfaces.Logging
{
    public interface ILanguageLoggingHelper
    {
        void SelectLanguage(string selectedLanguage);
    }
}
