/*
 * Base for dialog view models that end with one user action and hand back a typed result. The
 * first assignment to DialogResult records the action, sets a ManualResetEvent for blocking
 * waiters, and emits once on a replaying subject for asynchronous waiters. Any later assignment is
 * ignored. WaitForResult and WaitForResultAsync build the result through the subclass's
 * CreateNewResult and copy in whether the keyboard closed the dialog.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Services;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
  public abstract class DialogViewModelBase<TDialogResult, TUserSelectedAction> : ScreenBaseWithI18n, IDialogViewModelBaseWithResult<TDialogResult>
    where TUserSelectedAction : struct
    where TDialogResult : DialogResult
  {
    /// <summary>
    /// With a replay buffer of one, a subscriber that arrives after the dialog has closed still
    /// gets the signal and the completion.
    /// </summary>
    private readonly ReplaySubject<Unit> dialogClosed;
    private TUserSelectedAction dialogResult;
    private bool isDialogClosedUsingTheKeyboard;
    /// <summary>
    /// Also serves as the closed-once flag, and WaitOne(0) tests it without blocking.
    /// </summary>
    private readonly ManualResetEvent dialogClosedState;

    private bool isTopMost;
    private double parentWidth;
    private double parentHeight;

    public abstract WindowId ParentWindowId { get; }

    public abstract TDialogResult CreateNewResult(TUserSelectedAction userAction);

    public DialogViewModelBase(ILocalizableViewModelHelper localizableViewModelHelper)
      : base(localizableViewModelHelper)
    {
      dialogClosed = new ReplaySubject<Unit>(1);
      dialogClosedState = new ManualResetEvent(false);
    }

    public TUserSelectedAction DialogResult
    {
      get { return dialogResult; }
      set
      {
        // Only the first assignment counts. For example, calling Close after a button choice
        // leaves that button's action in place.
        if (!dialogClosedState.WaitOne(0))
        {
          dialogResult = value;
          // The event is set before the subject fires, so a DialogClosed handler that calls
          // WaitForResult returns at once instead of blocking.
          dialogClosedState.Set();
          dialogClosed.OnNext(Unit.Default);
          dialogClosed.OnCompleted();
        }
      }
    }

    public IObservable<Unit> DialogClosed
    {
      get { return dialogClosed; }
    }

    public bool IsDialogClosedUsingTheKeyboard
    {
      get { return isDialogClosedUsingTheKeyboard; }
      set
      {
        if (value.Equals(isDialogClosedUsingTheKeyboard)) return;
        isDialogClosedUsingTheKeyboard = value;
        NotifyOfPropertyChange(() => IsDialogClosedUsingTheKeyboard);
      }
    }

    public virtual void Close()
    {
      // Closing without a choice records default(TUserSelectedAction), which is the zero value for
      // an enum.
      DialogResult = default(TUserSelectedAction);
    }

    public bool IsTopMost
    {
      get { return isTopMost; }
      set
      {
        if (isTopMost == value) return;
        isTopMost = value;
        NotifyOfPropertyChange((() => IsTopMost));
      }
    }

    public TDialogResult WaitForResult()
    {
      // Blocks the calling thread until the dialog closes. If the close can only happen on that
      // same thread, the call waits indefinitely.
      dialogClosedState.WaitOne();
      return CreateResult();
    }

    public async Task<TDialogResult> WaitForResultAsync()
    {
      // ToTask finishes once the subject completes. Because the subject replays, this also returns
      // at once after the dialog has closed.
      await dialogClosed.ToTask();
      return CreateResult();
    }

    public virtual bool IsAutomaticallyClosable
    {
      get { return false; }
    }

    public virtual bool IsModeless
    {
      get { return false; }
    }

    public double ParentWidth
    {
      get { return parentWidth; }
      set
      {
        if (parentWidth == value) return;
        parentWidth = value;
        NotifyOfPropertyChange(() => ParentWidth);
      }
    }

    public double ParentHeight
    {
      get { return parentHeight; }
      set
      {
        if (parentHeight == value) return;
        parentHeight = value;
        NotifyOfPropertyChange(() => ParentHeight);
      }
    }

    private TDialogResult CreateResult()
    {
      var result = CreateNewResult(dialogResult);
      // The keyboard flag is read when the result is built, not when the dialog closed, so a
      // change made in between shows up in the result.
      result.IsDialogClosedUsingTheKeyboard = IsDialogClosedUsingTheKeyboard;
      return result;
    }
  }
}
