// Stand-in for the Caliburn.Micro library (3.x API), written from the project's callers: see README.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Caliburn.Micro
{
    /// <summary>
    /// Property change notification that can be switched off and raised by name.
    /// </summary>
    public interface INotifyPropertyChangedEx : INotifyPropertyChanged
    {
        bool IsNotifying { get; set; }

        void NotifyOfPropertyChange(string propertyName);

        /// <summary>
        /// Tells listeners that every property may have changed.
        /// </summary>
        void Refresh();
    }

    /// <summary>
    /// Base for objects that raise PropertyChanged, on the UI thread by default.
    /// </summary>
    public class PropertyChangedBase : INotifyPropertyChangedEx
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsNotifying { get; set; } = true;

        public virtual void NotifyOfPropertyChange([CallerMemberName] string propertyName = null)
        {
            if (IsNotifying && PropertyChanged != null)
            {
                OnUIThread(() => OnPropertyChanged(new PropertyChangedEventArgs(propertyName)));
            }
        }

        public void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            NotifyOfPropertyChange(property.GetMemberName());
        }

        public void Refresh()
        {
            NotifyOfPropertyChange(string.Empty);
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Runs the notification; subclasses may choose the thread.
        /// </summary>
        protected virtual void OnUIThread(Action action)
        {
            Execute.OnUIThread(action);
        }
    }

    /// <summary>
    /// An observable list whose notifications can be paused and refreshed at once.
    /// </summary>
    public interface IObservableCollection<T> : IList<T>, INotifyPropertyChangedEx, INotifyCollectionChanged
    {
        void AddRange(IEnumerable<T> items);
    }

    /// <summary>
    /// ObservableCollection whose changes run, and notify, on the UI thread by default; with
    /// IsNotifying off it changes silently until Refresh.
    /// </summary>
    public class BindableCollection<T> : ObservableCollection<T>, IObservableCollection<T>
    {
        public BindableCollection()
        {
        }

        public BindableCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public bool IsNotifying { get; set; } = true;

        public void NotifyOfPropertyChange(string propertyName)
        {
            if (IsNotifying)
            {
                OnUIThread(() => OnPropertyChanged(new PropertyChangedEventArgs(propertyName)));
            }
        }

        public void Refresh()
        {
            OnUIThread(() =>
            {
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            });
        }

        /// <summary>
        /// Adds the items with one reset notification instead of one per item.
        /// </summary>
        public virtual void AddRange(IEnumerable<T> items)
        {
            OnUIThread(() =>
            {
                var wasNotifying = IsNotifying;
                IsNotifying = false;
                foreach (var item in items)
                {
                    base.InsertItem(Count, item);
                }
                IsNotifying = wasNotifying;
                if (wasNotifying)
                {
                    Refresh();
                }
            });
        }

        protected override void InsertItem(int index, T item)
        {
            OnUIThread(() => base.InsertItem(index, item));
        }

        protected override void SetItem(int index, T item)
        {
            OnUIThread(() => base.SetItem(index, item));
        }

        protected override void RemoveItem(int index)
        {
            OnUIThread(() => base.RemoveItem(index));
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            OnUIThread(() => base.MoveItem(oldIndex, newIndex));
        }

        protected override void ClearItems()
        {
            OnUIThread(() => base.ClearItems());
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (IsNotifying)
            {
                base.OnCollectionChanged(e);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (IsNotifying)
            {
                base.OnPropertyChanged(e);
            }
        }

        protected virtual void OnUIThread(Action action)
        {
            Execute.OnUIThread(action);
        }
    }

    internal static class ExpressionExtensions
    {
        /// <summary>
        /// The name of the member that a lambda such as () => Title reads; a boxing conversion
        /// around it is looked through.
        /// </summary>
        public static string GetMemberName(this LambdaExpression expression)
        {
            var body = expression.Body;
            if (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }
            return ((MemberExpression)body).Member.Name;
        }
    }

    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action for each item, in order.
        /// </summary>
        public static void Apply<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (var item in enumerable)
            {
                action(item);
            }
        }
    }
}
