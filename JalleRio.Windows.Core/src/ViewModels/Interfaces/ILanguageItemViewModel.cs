/*
 * Pairs a culture with the localized name shown for it.
 */
using System.Globalization;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    public interface ILanguageItemViewModel
    {
        CultureInfo CultureInfo { get; }

        I18nString DisplayName { get; }
    }
}
