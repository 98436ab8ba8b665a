/*
 * One-active conductor with localization: the helper is initialized with this instance in the base
 * constructor and disposed with it.
 */
using JalleRio.Windows.Core.Interfaces.Localization;
using System;

namespace JalleRio.Windows.Core.ViewModels
{
    public abstract class ConductorOneActivateBaseWithI18n<T> : ConductorOneActivateBase<T>, IDisposable
    {
        private readonly ILocalizableViewModelHelper localizableViewModelHelper;

        public ConductorOneActivateBaseWithI18n(ILocalizableViewModelHelper localizableViewModelHelper)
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
