/*
 * One-active conductor over view models keyed by T, which subclasses supply through GetViewModels.
 * A missing key yields an unsupported item instead of throwing. ShowViewModel deactivates every
 * other mapped item, then activates the chosen one, and does nothing for unsupported items.
 */
using Caliburn.Micro;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Windows.Core.ViewModels
{
    public abstract class ConductorOneActivateBase<T> : Conductor<IConductorItemViewModel>.Collection.OneActive
    {
        protected abstract IDictionary<T, IConductorItemViewModel> GetViewModels();

        public IConductorItemViewModel this[T index] { get { return GetItem(index); } }

        public IConductorItemViewModel GetItem(T index)
        {
            IConductorItemViewModel result;
            if (GetViewModels().TryGetValue(index, out result))
            {
                return result;
            }

            // A new instance is made on every miss, so two misses never return the same object.
            return new ConductorUnsupportedItem();
        }

        public void ShowViewModel(T index)
        {
            var item = GetItem(index);
            if (item.IsSupported)
            {
                GetViewModels().Values.Where(x => x != item).Apply(x => x.Deactivate(false));
                ActivateItem(item);
            }
        }

        protected override void OnUIThread(Action action) => action();
    }
}
