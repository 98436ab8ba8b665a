/*
 * Gives the all-active conductor a localization helper. The constructor hands the new instance to
 * Initialize, which runs before any derived constructor body, and Dispose disposes the helper,
 * which this instance owns.
 */
using JalleRio.Windows.Core.Interfaces.Localization;
using System;

namespace JalleRio.Windows.Core.ViewModels
{
    public abstract class ConductorAllActivateBaseWithI18n<T> : ConductorAllActivateBase<T>, IDisposable
    {
        private readonly ILocalizableViewModelHelper localizableViewModelHelper;

        public ConductorAllActivateBaseWithI18n(ILocalizableViewModelHelper localizableViewModelHelper)
        {
            this.localizableViewModelHelper = localizableViewModelHelper;
            localizableViewModelHelper.Initialize(this);
        }
        
        public virtual void Dispose()
        {
            localizableViewModelHelper.Dispose();
        }
    }
}
