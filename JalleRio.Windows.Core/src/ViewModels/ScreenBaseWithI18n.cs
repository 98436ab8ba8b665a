using System;
using JetBrains.Annotations;
using JalleRio.Windows.Core.Interfaces.Localization;

namespace JalleRio.Windows.Core.ViewModels
{
    /// <summary>
    /// Base class for screens which need internationalization.
    /// </summary>
    public abstract class ScreenBaseWithI18n : ScreenBase, IDisposable
    {
        private readonly ILocalizableViewModelHelper localizableViewModelHelper;

        /// <summary>
        /// Constructs the localizable screen.
        /// </summary>
        /// <param name="localizableViewModelHelper"></param>
        public ScreenBaseWithI18n(ILocalizableViewModelHelper localizableViewModelHelper)
        {
            this.localizableViewModelHelper = localizableViewModelHelper;
            // Called while the derived constructor has not run yet, so the helper must not read
            // derived members during Initialize.
            localizableViewModelHelper.Initialize(this);
        }

        /// <summary>
        /// Calls the localizable view model helper's dispose method.
        /// </summary>
        public virtual void Dispose()
        {
            // Overrides must call this base, or the helper keeps its hold on this screen.
            localizableViewModelHelper.Dispose();
        }
    }
}
