using System;
using Caliburn.Micro;

namespace JalleRio.Windows.Core.ViewModels
{
    /// <summary>
    /// Base class for screens.
    /// </summary>
    public abstract class ScreenBase : Screen
    {
        /// <summary>
        /// Override of base OnUIThread with our version.
        /// We don't need android/iPhone/etc compatibility for core, so we use the simple invoke.
        /// </summary>
        /// <param name="action">The action to execute on the window thread.</param>
        protected override void OnUIThread(Action action)
        {
            // Property change notifications run where they are raised; raising from a background
            // thread reaches the bound view on that thread.
            action();
        }

        /// <summary>
        /// Decides if the back button should be visible on the screen.
        /// </summary>
        public virtual bool IsBackButtonVisible
        {
            // Hidden by default; screens that support going back override both this and
            // NavigateBack.
            get { return false; }
        }

        /// <summary>
        /// Navigates the screen back to the previous screen.
        /// </summary>
        public virtual void NavigateBack()
        {
        }
    }
}
