/*
 * Disposable time measurement that ISchedulerHelper.StartTimeMeasure hands out. It can be paused
 * and resumed, awaited until a span has passed, or observed as an IObservable<long>.
 */
using System;
using System.Threading.Tasks;

namespace JalleRio.Windows.Common.Interfaces
{
    public interface ITimeMeasure : IDisposable
    {
        void Pause();
        void Resume();
        Task EnsureTimePassed(int milliseconds);
        Task EnsureTimePassed(TimeSpan timeSpan);
        Task EnsureMinimumLoadingTimePassed();
        IObservable<long> NotifyWhenTimePassed(TimeSpan timeSpan);
    }
}
