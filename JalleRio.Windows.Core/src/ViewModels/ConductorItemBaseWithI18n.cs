/*
 * Single conductor item with a localization helper. Initialize receives this instance before
 * derived constructors finish, and Dispose releases the helper the item owns.
 */
using JalleRio.Windows.Core.Interfaces.Localization;
using System;

namespace JalleRio.Windows.Core.ViewModels
{
    public abstract class ConductorItemBaseWithI18n : ConductorItemBase, IDisposable
    {
        private readonly ILocalizableViewModelHelper localizableViewModelHelper;

        public ConductorItemBaseWithI18n(ILocalizableViewModelHelper localizableViewModelHelper)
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
