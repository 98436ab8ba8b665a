// Stand-in for the Caliburn.Micro library (3.x API), written from the project's callers: see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    public interface IParent
    {
        IEnumerable GetChildren();
    }

    /// <summary>
    /// Activates, deactivates and closes the items it owns.
    /// </summary>
    public interface IConductor : IParent, INotifyPropertyChangedEx
    {
        void ActivateItem(object item);

        void DeactivateItem(object item, bool close);
    }

    /// <summary>
    /// A screen that conducts items; the items' life cycle follows its own.
    /// </summary>
    public abstract class ConductorBase<T> : Screen, IConductor where T : class
    {
        public abstract IEnumerable<T> GetChildren();

        public abstract void ActivateItem(T item);

        /// <summary>
        /// With close, the item's own close guard decides whether it goes.
        /// </summary>
        public abstract void DeactivateItem(T item, bool close);

        IEnumerable IParent.GetChildren()
        {
            return GetChildren();
        }

        void IConductor.ActivateItem(object item)
        {
            ActivateItem((T)item);
        }

        void IConductor.DeactivateItem(object item, bool close)
        {
            DeactivateItem((T)item, close);
        }

        /// <summary>
        /// Makes this conductor the item's parent.
        /// </summary>
        protected virtual T EnsureItem(T newItem)
        {
            return Adopt(newItem);
        }

        private T Adopt(T item)
        {
            if (item is IChild child && child.Parent != this)
            {
                child.Parent = this;
            }
            return item;
        }

        /// <summary>
        /// Called after each request to activate an item, with whether it became active.
        /// </summary>
        protected virtual void OnActivationProcessed(T item, bool success)
        {
        }

        /// <summary>
        /// The conductor may close when every item may; items are asked in order and the first
        /// refusal ends the round.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            var items = GetChildren().ToList();

            void AskFrom(int index)
            {
                if (index == items.Count)
                {
                    callback(true);
                }
                else if (items[index] is IGuardClose guard)
                {
                    guard.CanClose(canClose =>
                    {
                        if (canClose)
                            AskFrom(index + 1);
                        else
                            callback(false);
                    });
                }
                else
                {
                    AskFrom(index + 1);
                }
            }

            AskFrom(0);
        }

        protected static void CloseIfAllowed(T item, Action close)
        {
            if (item is IGuardClose guard)
            {
                guard.CanClose(canClose =>
                {
                    if (canClose)
                        close();
                });
            }
            else
            {
                close();
            }
        }

        protected static void Activate(object item)
        {
            (item as IActivate)?.Activate();
        }

        protected static void Deactivate(object item, bool close)
        {
            (item as IDeactivate)?.Deactivate(close);
        }

        /// <summary>
        /// Adds the item to the list once; an equal item already there is used instead.
        /// </summary>
        protected T EnsureItemIn(IList<T> items, T newItem)
        {
            var index = items.IndexOf(newItem);
            if (index == -1)
                items.Add(newItem);
            else
                newItem = items[index];
            return Adopt(newItem);
        }

        /// <summary>
        /// Drops a closed item from the list and releases it from this conductor.
        /// </summary>
        protected void RemoveClosedItem(IList<T> items, T item)
        {
            items.Remove(item);
            if (item is IChild child && child.Parent == this)
            {
                child.Parent = null;
            }
        }
    }

    /// <summary>
    /// A conductor with at most one active item at a time.
    /// </summary>
    public abstract class ConductorBaseWithActiveItem<T> : ConductorBase<T> where T : class
    {
        private T activeItem;

        public T ActiveItem
        {
            get { return activeItem; }
            set { ActivateItem(value); }
        }

        /// <summary>
        /// Deactivates (or closes) the current item, then activates the new one if this conductor
        /// is active.
        /// </summary>
        protected virtual void ChangeActiveItem(T newItem, bool closePrevious)
        {
            Deactivate(activeItem, closePrevious);

            newItem = newItem == null ? null : EnsureItem(newItem);
            if (IsActive)
            {
                Activate(newItem);
            }

            activeItem = newItem;
            NotifyOfPropertyChange(nameof(ActiveItem));

            if (newItem != null)
            {
                OnActivationProcessed(newItem, true);
            }
        }

        /// <summary>
        /// True when the item is already the active one; it is then only re-activated.
        /// </summary>
        protected bool ReactivateIfActive(T item)
        {
            if (item == null || !item.Equals(activeItem))
            {
                return false;
            }

            if (IsActive)
            {
                Activate(item);
                OnActivationProcessed(item, true);
            }
            return true;
        }

        protected override void OnActivate()
        {
            Activate(activeItem);
        }
    }

    /// <summary>
    /// Conducts a single item: activating another one closes the current one.
    /// </summary>
    public class Conductor<T> : ConductorBaseWithActiveItem<T> where T : class
    {
        public override IEnumerable<T> GetChildren()
        {
            return ActiveItem == null ? new T[0] : new[] { ActiveItem };
        }

        public override void ActivateItem(T item)
        {
            if (ReactivateIfActive(item))
            {
                return;
            }

            if (ActiveItem is IGuardClose guard)
            {
                guard.CanClose(canClose =>
                {
                    if (canClose)
                        ChangeActiveItem(item, true);
                    else
                        OnActivationProcessed(item, false);
                });
            }
            else
            {
                ChangeActiveItem(item, true);
            }
        }

        public override void DeactivateItem(T item, bool close)
        {
            if (item == null || !item.Equals(ActiveItem))
            {
                return;
            }

            if (close)
                CloseIfAllowed(item, () => ChangeActiveItem(null, true));
            else
                Deactivate(item, false);
        }

        protected override void OnDeactivate(bool close)
        {
            Deactivate(ActiveItem, close);
        }

        public static class Collection
        {
            /// <summary>
            /// Keeps a list of items of which one is active; activating another deactivates the
            /// current one without closing it, and closing the active one activates a neighbour.
            /// </summary>
            public class OneActive : ConductorBaseWithActiveItem<T>
            {
                private readonly BindableCollection<T> items = new BindableCollection<T>();

                public IObservableCollection<T> Items => items;

                public override IEnumerable<T> GetChildren() => items;

                public override void ActivateItem(T item)
                {
                    if (!ReactivateIfActive(item))
                    {
                        ChangeActiveItem(item, false);
                    }
                }

                public override void DeactivateItem(T item, bool close)
                {
                    if (item == null)
                    {
                        return;
                    }

                    if (close)
                        CloseIfAllowed(item, () => CloseItemCore(item));
                    else
                        Deactivate(item, false);
                }

                private void CloseItemCore(T item)
                {
                    if (item.Equals(ActiveItem))
                    {
                        var next = DetermineNextItemToActivate(items, items.IndexOf(item));
                        ChangeActiveItem(next, true);
                    }
                    else
                    {
                        Deactivate(item, true);
                    }

                    RemoveClosedItem(items, item);
                }

                /// <summary>
                /// The item before the closed one, or else the one after it; none when it was the
                /// only item.
                /// </summary>
                protected virtual T DetermineNextItemToActivate(IList<T> list, int lastIndex)
                {
                    if (lastIndex > 0)
                    {
                        return list[lastIndex - 1];
                    }
                    return lastIndex == 0 && list.Count > 1 ? list[1] : null;
                }

                protected override T EnsureItem(T newItem)
                {
                    return EnsureItemIn(items, newItem);
                }

                protected override void OnDeactivate(bool close)
                {
                    if (!close)
                    {
                        Deactivate(ActiveItem, false);
                        return;
                    }

                    foreach (var item in items.ToList())
                    {
                        Deactivate(item, true);
                    }
                    items.Clear();
                }
            }

            /// <summary>
            /// Keeps a list of items that are all active while the conductor is.
            /// </summary>
            public class AllActive : ConductorBase<T>
            {
                private readonly BindableCollection<T> items = new BindableCollection<T>();

                public IObservableCollection<T> Items => items;

                public override IEnumerable<T> GetChildren() => items;

                public override void ActivateItem(T item)
                {
                    if (item == null)
                    {
                        return;
                    }

                    item = EnsureItem(item);
                    if (IsActive)
                    {
                        Activate(item);
                    }
                    OnActivationProcessed(item, true);
                }

                public override void DeactivateItem(T item, bool close)
                {
                    if (item == null)
                    {
                        return;
                    }

                    if (close)
                    {
                        CloseIfAllowed(item, () =>
                        {
                            Deactivate(item, true);
                            RemoveClosedItem(items, item);
                        });
                    }
                    else
                    {
                        Deactivate(item, false);
                    }
                }

                protected override T EnsureItem(T newItem)
                {
                    return EnsureItemIn(items, newItem);
                }

                protected override void OnActivate()
                {
                    foreach (var item in items.ToList())
                    {
                        Activate(item);
                    }
                }

                protected override void OnDeactivate(bool close)
                {
                    foreach (var item in items.ToList())
                    {
                        Deactivate(item, close);
                    }
                    if (close)
                    {
                        items.Clear();
                    }
                }
            }
        }
    }
}
