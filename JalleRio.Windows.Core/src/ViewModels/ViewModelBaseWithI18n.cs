using System;
using JetBrains.Annotations;
using JalleRio.Windows.Core.Interfaces.Localization;

namespace JalleRio.Windows.Core.ViewModels
{
    /// <summary>
    /// Base class for view models which need internationalization.
    /// </summary>
    public abstract class ViewModelBaseWithI18n : ViewModelBase, IDisposable
    {
        private readonly ILocalizableViewModelHelper localizableViewModelHelper;

        /// <summary>
        /// Constructs the localizable view model.
        /// </summary>
        /// <param name="localizableViewModelHelper"></param>
        public ViewModelBaseWithI18n(
            ILocalizableViewModelHelper localizableViewModelHelper)
        {
            // Kept so Dispose can release what Initialize set up for this instance.
            this.localizableViewModelHelper = localizableViewModelHelper;

            // Initialize gets the instance while the derived constructor has not yet run, so it
            // must not rely on derived state.
            localizableViewModelHelper.Initialize(this);
        }

        /// <summary>
        /// Calls the localizable view model helper's dispose method.
        /// </summary>
        public virtual void Dispose()
        {
            // Derived classes that override Dispose must call this base, or the helper stays
            // attached.
            localizableViewModelHelper.Dispose();
        }
    }
}
