using System;
using Caliburn.Micro;

namespace JalleRio.Windows.Core.ViewModels
{
    /// <summary>
    /// Base class for view models.
    /// </summary>
    public abstract class ViewModelBase : PropertyChangedBase
    {
        /// <summary>
        /// Override of base OnUIThread with our version.
        /// We don't need android/iPhone/etc compatibility for core, so we use the simple invoke.
        /// </summary>
        /// <param name="action">The action to execute on the window thread.</param>
        protected override void OnUIThread(Action action)
        {
            // Runs the action on the calling thread without dispatching, so callers must already
            // be on the UI thread.
            action();
        }
    }
}
