/*
 * Helpers for a hand-built observable. A List of IObserver subscribers gets add-once subscription
 * that returns an Unsubscriber, plus OnNext, OnError and OnCompleted broadcasts that skip null
 * entries. Progress for a multi-step job is reported as one cumulative percentage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Windows.Common.Utils
{
    public static class ObserverExtensions
    {
        public static void NotifyProgress(this IObserver<double> observer, double progress,
            int zeroBasedCurrentStepIndex, int stepCount)
        {
            observer.OnNext(progress.ToCumulativeProgress(zeroBasedCurrentStepIndex, stepCount));
        }

        public static double ToCumulativeProgress(this double progress, int zeroBasedCurrentStepIndex, int stepCount)
        {
            // Each step takes an equal share of 100: step index 1 of 4 at 50 gives 25 + 12.5 =
            // 37.5. The math is floating-point, so a stepCount of 0 gives infinity or NaN instead
            // of throwing.
            return 100.0*zeroBasedCurrentStepIndex/stepCount + progress/stepCount;
        }

        public static Unsubscriber<T> SubscribeObserver<T>(this List<IObserver<T>> observers, IObserver<T> observer)
        {
            // Subscribing the same observer twice adds it only once but still returns a new
            // Unsubscriber.
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }
            return new Unsubscriber<T>(observers, observer);
        }

        public static void CallOnNexts<T>(this IEnumerable<IObserver<T>> observers, T value)
        {
            foreach (var observer in observers.NotNullObservers())
            {
                observer.OnNext(value);
            }
        }

        public static void CallOnErrors<T>(this IEnumerable<IObserver<T>> observers, Exception error)
        {
            foreach (var observer in observers.NotNullObservers())
            {
                observer.OnError(error);
            }
        }

        public static void CallOnCompleted<T>(this IEnumerable<IObserver<T>> observers)
        {
            foreach (var observer in observers.NotNullObservers())
            {
                observer.OnCompleted();
            }
        }

        private static IObserver<T>[] NotNullObservers<T>(this IEnumerable<IObserver<T>> observers)
        {
            // The sequence is copied to an array before any callback runs, so an observer list
            // changed during a callback does not disturb the loop.
            return observers.Where(p => p != null).ToArray();
        }
    }
}
