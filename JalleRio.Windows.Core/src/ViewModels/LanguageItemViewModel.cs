/*
 * Provides two kinds of language-picker entries. One wraps a concrete culture and shows its parent
 * culture's native name as fixed text. The other stands for the system default, has a null culture
 * and shows text supplied by the caller.
 */
using System.Globalization;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels
{
    public class LanguageItemViewModel : ViewModelBase, ILanguageItemViewModel
    {
        public CultureInfo CultureInfo { get; }

        /// <summary>
        /// With a null culture both CultureInfo and DisplayName stay null.
        /// </summary>
        public LanguageItemViewModel(CultureInfo cultureInfo)
        {
            if (cultureInfo != null)
            {
                this.CultureInfo = cultureInfo;
                // For en-US the parent is the neutral en culture, whose native name is "English".
                this.DisplayName = cultureInfo.Parent.NativeName.Capitalize().ToStaticI18nString();
            }
        }

        public I18nString DisplayName { get; }
    }

    public class SystemDefaultLanguageItemViewModel : ViewModelBaseWithI18n, ILanguageItemViewModel
    {
        public SystemDefaultLanguageItemViewModel(ILocalizableViewModelHelper localizableViewModelHelper, I18nString text) :
            base(localizableViewModelHelper)
        {
            this.DisplayName = text;
        }

        public CultureInfo CultureInfo
        {
            get { return null; }
        }
        public I18nString DisplayName { get; }
    }
}
