using System;

namespace JalleRio.Windows.Core.ViewModels
{
    /// <summary>
    /// Base for screens conducted by the conductor classes; always reports itself as supported.
    /// </summary>
    public abstract class ConductorItemBase : ScreenBase, Interfaces.IConductorItemViewModel
    {
        /// <summary>
        /// Always true, since custom pages may require specific platform
        /// </summary>
        public bool IsSupported => true;

        /// <summary>
        /// The action runs on the calling thread, skipping UI-thread marshalling.
        /// </summary>
        protected override void OnUIThread(Action action) => action();
    }
}
