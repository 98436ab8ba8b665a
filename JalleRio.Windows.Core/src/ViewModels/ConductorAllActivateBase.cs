using System;

namespace JalleRio.Windows.Core.ViewModels
{
    /// <summary>
    /// Conductor in which all items are active together; it also serves as an item in an outer
    /// conductor.
    /// </summary>
    public abstract class ConductorAllActivateBase<T> : Caliburn.Micro.Conductor<Interfaces.IConductorItemViewModel>.Collection.AllActive, Interfaces.IConductorItemViewModel
    {
        /// <summary>
        /// Always true, since custom pages may require specific platform
        /// </summary>
        public bool IsSupported => true;

        /// <summary>
        /// The action runs on the calling thread, with no marshalling to the UI thread.
        /// </summary>
        protected override void OnUIThread(Action action) => action();
    }
}
