// Stand-in for the Caliburn.Micro library (3.x API), written from the project's callers: see README.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    public interface IHaveDisplayName
    {
        string DisplayName { get; set; }
    }

    public interface IActivate
    {
        bool IsActive { get; }

        /// <summary>
        /// Initializes the object on its first activation, then activates it.
        /// </summary>
        void Activate();
    }

    public class DeactivationEventArgs : EventArgs
    {
        public bool WasClosed { get; set; }
    }

    public interface IDeactivate
    {
        /// <summary>
        /// Deactivates the object; with close it is also closed.
        /// </summary>
        void Deactivate(bool close);

        event EventHandler<DeactivationEventArgs> Deactivated;
    }

    public interface IClose
    {
        /// <summary>
        /// Asks the object's conductor, or else its window, to close it.
        /// </summary>
        void TryClose(bool? dialogResult = null);
    }

    public interface IGuardClose : IClose
    {
        /// <summary>
        /// Calls back with whether the object may close; the answer may come later.
        /// </summary>
        void CanClose(Action<bool> callback);
    }

    public interface IScreen : IHaveDisplayName, IActivate, IDeactivate, IGuardClose, INotifyPropertyChangedEx
    {
    }

    public interface IChild
    {
        object Parent { get; set; }
    }

    /// <summary>
    /// An object told of the views shown for it.
    /// </summary>
    public interface IViewAware
    {
        void AttachView(object view, object context = null);

        object GetView(object context = null);
    }

    /// <summary>
    /// A view model with a life cycle: initialized once, then activated and deactivated, and
    /// closed through its conductor or its window.
    /// </summary>
    public class Screen : PropertyChangedBase, IScreen, IChild, IViewAware
    {
        private static readonly object DefaultContext = new object();
        private readonly Dictionary<object, object> views = new Dictionary<object, object>();
        private object parent;
        private string displayName;
        private bool isActive;
        private bool isInitialized;

        public Screen()
        {
            displayName = GetType().FullName;
        }

        public virtual object Parent
        {
            get { return parent; }
            set
            {
                parent = value;
                NotifyOfPropertyChange(nameof(Parent));
            }
        }

        public virtual string DisplayName
        {
            get { return displayName; }
            set
            {
                displayName = value;
                NotifyOfPropertyChange(nameof(DisplayName));
            }
        }

        public bool IsActive
        {
            get { return isActive; }
            private set
            {
                isActive = value;
                NotifyOfPropertyChange(nameof(IsActive));
            }
        }

        public event EventHandler<DeactivationEventArgs> Deactivated;

        void IActivate.Activate()
        {
            if (IsActive)
            {
                return;
            }

            if (!isInitialized)
            {
                isInitialized = true;
                OnInitialize();
            }

            IsActive = true;
            OnActivate();
        }

        /// <summary>
        /// An active screen is deactivated; an inactive one that was initialized is still told when
        /// it closes.
        /// </summary>
        void IDeactivate.Deactivate(bool close)
        {
            if (!IsActive && !(close && isInitialized))
            {
                return;
            }

            IsActive = false;
            OnDeactivate(close);
            Deactivated?.Invoke(this, new DeactivationEventArgs { WasClosed = close });

            if (close)
            {
                views.Clear();
            }
        }

        /// <summary>
        /// Runs once, before the first activation.
        /// </summary>
        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate(bool close)
        {
        }

        public virtual void CanClose(Action<bool> callback)
        {
            callback(true);
        }

        /// <summary>
        /// A conducted screen is closed by its conductor; otherwise the window showing its view is
        /// closed, with the dialog result when it is a dialog. Without either nothing happens.
        /// </summary>
        public virtual void TryClose(bool? dialogResult = null)
        {
            if (Parent is IConductor conductor)
            {
                conductor.DeactivateItem(this, true);
                return;
            }

            var attachedViews = views.Values.ToList();
            if (attachedViews.Count > 0)
            {
                Execute.OnUIThread(() => attachedViews.Any(view => WindowCloser.TryClose(view, dialogResult)));
            }
        }

        void IViewAware.AttachView(object view, object context)
        {
            views[context ?? DefaultContext] = view;
        }

        public virtual object GetView(object context = null)
        {
            views.TryGetValue(context ?? DefaultContext, out var view);
            return view;
        }
    }
}
