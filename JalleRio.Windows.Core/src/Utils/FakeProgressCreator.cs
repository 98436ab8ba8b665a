/*
 * Animates a progress view model toward a target value in fixed steps on a timer, so progress
 * moves without real measurements behind it. FakeProgressCreator passes its scheduler helper's
 * timer scheduler to each FakeProgress it builds. A FakeProgress starts ticking as soon as it is
 * constructed and stops after its last step or when disposed. Pause and Resume only gate which
 * ticks count.
 */
using System;
using System.Reactive.Linq;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;


namespace JalleRio.Windows.Core.Utils
{
  public class FakeProgressCreator : IFakeProgressCreator
  {
    public static readonly TimeSpan DefaultAnimationDuration = TimeSpan.FromSeconds(0.3);

    private readonly ISchedulerHelper schedulerHelper;

    public FakeProgressCreator(ISchedulerHelper schedulerHelper)
    {
      this.schedulerHelper = schedulerHelper;
    }

    public IFakeProgress Create(IProgressViewModel progressViewModel, double to, int stepCount)
    {
      return new FakeProgress(schedulerHelper, progressViewModel, to, stepCount);
    }

    private class FakeProgress : IFakeProgress
    {
      private readonly IDisposable fakeProgress;
      private bool isRunning;
      private int currentStep;

      public FakeProgress(ISchedulerHelper schedulerHelper, IProgressViewModel progressViewModel, double to, int stepCount)
      {
        // Example: to = 90 and stepCount = 3 give step = 30, so the view shows 30, 60 and 90, one
        // value about every 0.3 seconds.
        var step = to / stepCount;
        isRunning = true;
        progressViewModel.ProgressPercentage = currentStep = 0;
        fakeProgress = Observable.Interval(DefaultAnimationDuration, schedulerHelper.TimerScheduler)
                                 .Where(_ => isRunning)
                                 .Select(_ => ++currentStep)
                                 .Take(stepCount)
                                 .Subscribe(progressStep => { progressViewModel.ProgressPercentage = progressStep * step; });
      }

      public void Dispose()
      {
        fakeProgress.Dispose();
      }

      public void Pause()
      {
        isRunning = false;
      }

      public void Resume()
      {
        isRunning = true;
      }
    }
  }
}
