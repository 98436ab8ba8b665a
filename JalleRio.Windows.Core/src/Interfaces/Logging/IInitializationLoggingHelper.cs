/*
 * Contract for logging how the font list is loaded, downloaded and checked. Each step has an
 * overload that takes a status. The check also has overloads with counts of missing, existing and
 * downloaded fonts. Some failure overloads take an error value and an optional custom message that
 * defaults to null.
 */
using JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    public interface IInitializationLoggingHelper
    {
        void LogLoadLorvinoFontList(StatusLogFieldValues statusValue);
        void LogDownloadLorvinoFontList(StatusLogFieldValues statusValue);
        void LogDownloadLorvinoFontListFailed(ErrorLogFieldValues errorValue, string customErrorMessage = null);

        void LogCheckFontList(StatusLogFieldValues statusValue);
        void LogCheckFontList(StatusLogFieldValues statusValue, int numberOfMissingFonts, int numberOfExsitingFonts,
            int numberOfSuccessfullyDownloadedFonts);

        void LogCheckFontListFailed(ErrorLogFieldValues errorValue, int numberOfMissingFonts, int numberOfExsitingFonts,
            int numberOfSuccessfullyDownloadedFonts);

        void LogCheckFontListFailed(ErrorLogFieldValues errorValue, string customErrorMessage = null);
    }
}
