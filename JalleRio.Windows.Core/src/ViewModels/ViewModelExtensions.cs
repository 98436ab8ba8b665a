/*
 * Provides reflection and Rx helpers for view models: turning a property lambda into its
 * PropertyInfo or name, turning PropertyChanged events into observables for one or several
 * properties, and sorting an ObservableCollection in place. The observable helpers attach a
 * PropertyChanged handler per subscription and detach it when the subscription is disposed.
 * GetProperty underpins the single-property observable by supplying the name used to filter
 * events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Reflection;

namespace JalleRio.Windows.Core.ViewModels
{
    public static class ViewModelExtensions
    {
        /// <summary>
        /// Accepts only a lambda whose body is a direct member access to a property, such as x
        /// =&gt; x.Name; any other body, including a conversion that the compiler adds when a
        /// value-type property is cast to object, gets the "method" error.
        /// </summary>
        public static PropertyInfo GetProperty<TEntity, TProperty>(
            this Expression<Func<TEntity, TProperty>> source)
        {
            var memberExpression = source.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException(string.Format("Expression '{0}' refers to a method, not a property.", source));
            }

            var propInfo = memberExpression.Member as PropertyInfo;
            if (propInfo == null)
            {
                throw new ArgumentException(string.Format("Expression '{0}' refers to a field, not a property.", source));
            }

            return propInfo;
        }

        /// <summary>
        /// The source argument is used only for type inference; the name comes entirely from the
        /// expression.
        /// </summary>
        public static string GetPropertyName<TEntity, TProperty>(this TEntity source, Expression<Func<TEntity, TProperty>> expression)
        {
            return GetProperty(expression).Name;
        }

        /// <summary>
        /// Only events whose name matches exactly pass, so a null or empty PropertyName raised for
        /// "all properties" is ignored; each matching event recompiles the expression and reads the
        /// current value from source.
        /// </summary>
        public static IObservable<TProperty> OnPropertyChanges<T, TProperty>(this T source,
            Expression<Func<T, TProperty>> expression) where T : INotifyPropertyChanged
        {
            return Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                                 h => source.PropertyChanged += h,
                                 h => source.PropertyChanged -= h)
                              .Where(x => x.EventArgs.PropertyName == source.GetPropertyName(expression))
                              .Select(a => expression.Compile().Invoke(source));
        }

        public static IObservable<Unit> OnPropertiesChange<T>(this T source, params string[] propertyNames)
            where T : INotifyPropertyChanged
        {
            // The names are copied into a set; duplicates collapse and lookups are exact and
            // case-sensitive.
            return source.OnPropertiesChange(new HashSet<string>(propertyNames));
        }

        /// <summary>
        /// Emits a Unit for each change of any listed property, carrying no value, so subscribers
        /// read what they need from the source.
        /// </summary>
        public static IObservable<Unit> OnPropertiesChange<T>(this T source, HashSet<string> propertyNames)
            where T : INotifyPropertyChanged
        {
            return Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                h => source.PropertyChanged += h,
                h => source.PropertyChanged -= h)
                .Where(x => propertyNames.Contains(x.EventArgs.PropertyName))
                .Select(a => Unit.Default);
        }

        /// <summary>
        /// Sorts the collection in place with a stable sort, moving items so that bindings see each move.
        /// </summary>
        public static void Sort<T>(this ObservableCollection<T> collection, Comparison<T> comparison)
        {
            // OrderBy is stable, so items that compare equal keep their original relative order in
            // the target list.
            var sorted = collection.OrderBy(x => x, Comparer<T>.Create(comparison)).ToList();
            for (var i = 0; i < sorted.Count; i++)
            {
                // For [3, 1, 2]: i=0 moves 1 from index 1 to 0, giving [1, 3, 2]; i=1 moves 2 from
                // index 2 to 1, giving [1, 2, 3]; i=2 is already in place.
                var oldIndex = collection.IndexOf(sorted[i]);
                if (oldIndex != i)
                {
                    collection.Move(oldIndex, i);
                }
            }
        }
    }
}
