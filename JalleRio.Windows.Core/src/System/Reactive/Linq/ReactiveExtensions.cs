/*
 * Rx helpers for observables: ending one sequence when another finishes, taking the first matching
 * item with an optional timeout, throttling only for a positive interval, merging two streams into
 * Unit ticks, and subscribing actions or Caliburn.Micro property-change notifications. Each helper
 * composes standard operators. The ones that subscribe return the IDisposable, which the caller
 * owns and must dispose to stop the callbacks.
 */
using System;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Concurrency;
using Caliburn.Micro;

namespace System.Reactive.Linq
{
    public static class ReactiveExtensions
    {
        public static IObservable<TSource> TakeUntilCompletionOrError<TSource, TOther>(this IObservable<TSource> source, IObservable<TOther> other)
        {
            // A buffer of one replays the end signal, including its terminal notification, so
            // TakeUntil still sees it if it subscribes after other has already finished.
            var signalEnd = new ReplaySubject<Unit>(1);
            
            // other is subscribed as soon as this method runs, not when the result is subscribed,
            // and its values are ignored: only its termination matters.
            other.Subscribe(
                _ => { },
                error =>
                {
                    // TakeUntil reacts to an element, and in Rx.NET completion of other alone does
                    // not stop it, so an element is pushed first. The result then completes
                    // normally rather than passing the error on.
                    signalEnd.OnNext(Unit.Default);
                    signalEnd.OnError(error);
                },
                () =>
                {
                    signalEnd.OnNext(Unit.Default);
                    signalEnd.OnCompleted();
                });

            return source.TakeUntil(signalEnd);
        }

        public static IObservable<TSource> TakeFirst<TSource>(this IObservable<TSource> source,
            Func<TSource, bool> predicate)
        {
            return source.Where(predicate).Take(1);
        }

        public static IObservable<TSource> TakeFirstWithTimeout<TSource>(
            this IObservable<TSource> source,
            Func<TSource, bool> predicate, TimeSpan timeout)
        {
            return source.Where(predicate).Take(1).Timeout(timeout);
        }

        public static IObservable<TSource> TakeFirstWithTimeout<TSource>(
            this IObservable<TSource> source, Func<TSource, bool> predicate,
            TimeSpan timeout, IScheduler scheduler)
        {
            return source.Where(predicate).Take(1).Timeout(timeout, scheduler);
        }


        public static IObservable<T> ThrottleIfNeeded<T>(this IObservable<T> source, TimeSpan timeSpan)
        {
            // A zero or negative span, e.g. TimeSpan.Zero, returns source unchanged, with no
            // throttling.
            if (timeSpan.TotalMilliseconds > 0)
            {
                return source.Throttle(timeSpan);
            }
            return source;
        }

        /// <summary>
        /// This is a plain static method, not an extension. Every item of either source becomes
        /// Unit.Default, so the result ticks once per item from either, and by Merge rules it
        /// completes after both complete.
        /// </summary>
        public static IObservable<Unit> MergeToUnitObservable<T1, T2>(IObservable<T1> o1, IObservable<T2> o2)
        {
            return Observable.Merge(
                o1.Select(_ => Unit.Default),
                o2.Select(_ => Unit.Default)
                );
        }

        /// <summary>
        /// Each source value raises one notification per expression, in array order. With an empty
        /// array the subscription still exists but raises nothing.
        /// </summary>
        public static IDisposable NotifyPropertyChanges<T>(this IObservable<T> sourceObservable, PropertyChangedBase viewModel, params Expression<Func<object>>[] propertyChangedExpressions)
        {
            return sourceObservable.Subscribe(_ =>
            {
                foreach (var propertyChangedExpression in propertyChangedExpressions)
                {
                    viewModel.NotifyOfPropertyChange(propertyChangedExpression);
                }
            });
        }

        public static IObservable<T> StartWithDefault<T>(this IObservable<T> observable)
        {
            // default(T) is emitted before any source item, e.g. null for reference types or 0 for
            // int.
            return observable.StartWith(default(T));
        }

        /// <summary>
        /// The action does not receive the value, only the fact that an item matched.
        /// </summary>
        public static IDisposable PerformActionWhen<T>(this IObservable<T> observable, Func<T, bool> predicate, Action action)
        {
            return observable
                .Where(predicate)
                .Subscribe(_ => action());
        }
    }
}
