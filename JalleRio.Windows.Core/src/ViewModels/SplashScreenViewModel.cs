/*
 * Screen state that routes dialog requests into a dialog stack while the splash screen is shown.
 * The constructor subscribes to the displayer's requested, closed and close-all streams. Only
 * dialogs whose parent is the main window are pushed or popped. TryClose disposes those
 * subscriptions before closing, so later dialog events no longer reach the stack.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Caliburn.Micro;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels
{
	/// <summary>
	/// With the Shared policy, the composition container hands out a single instance.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class SplashScreenViewModel : ScreenBase, ISplashScreenViewModel
	{
		private readonly IDialogStackViewModel dialogStackViewModel;
		private readonly IDialogDisplayer dialogDisplayer;

		public CompositeDisposable Subscriptions { get; }

		public SplashScreenViewModel(IDialogStackViewModel dialogStackViewModel, IDialogDisplayer dialogDisplayer)
		{
			this.dialogStackViewModel = dialogStackViewModel;
			this.dialogDisplayer = dialogDisplayer;
			Subscriptions = new CompositeDisposable()
		{
			dialogDisplayer.DialogRequested.Subscribe(DisplayDialog),
			dialogDisplayer.DialogClosed.Subscribe(HideDialog),
			dialogDisplayer.CloseAllClosableDialogsRequested.Subscribe(_ => CloseAllClosableDialogs())
		};
		}

		public virtual void DisplayDialog(IDialogViewModelBase dialog)
		{
			// Dialogs that belong to other windows are ignored here.
			if (dialog.ParentWindowId == WindowId.MainWindow)
			{
				DialogStackViewModel.PushDialog(dialog);
			}
		}

		public virtual void HideDialog(IDialogViewModelBase dialog)
		{
			if (dialog.ParentWindowId == WindowId.MainWindow)
			{
				// Pops the top entry rather than the given dialog, so it relies on the closed
				// dialog being the topmost one.
				DialogStackViewModel.PopDialog();
			}
		}

		public virtual void CloseAllClosableDialogs()
		{
			dialogStackViewModel.CloseAllClosableDialogs();
		}

		public IDialogStackViewModel DialogStackViewModel => dialogStackViewModel;

		public IObservable<Unit> Closed
		{
			get
			{
				// Each read builds a new observable over the Deactivated event. Take(1) makes it
				// emit once and complete on the first deactivation.
				return Observable
					.FromEventPattern<DeactivationEventArgs>(this, "Deactivated")
					.Select(_ => Unit.Default)
					.Take(1);
			}
		}

		public void TryClose()
		{
			// Disposed first so no dialog event arrives while the screen is closing.
			Subscriptions.Dispose();
			TryClose(null);
		}
	}
}
