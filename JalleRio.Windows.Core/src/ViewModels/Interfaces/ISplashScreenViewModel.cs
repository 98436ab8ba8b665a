/*
 * Lets callers close the splash screen and subscribe to Closed, whose Unit values carry no data,
 * only the signal.
 */
using System;
using System.Reactive;
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    [InheritedExport]
    public interface ISplashScreenViewModel
    {
        string DisplayName { get; set; }

        IObservable<Unit> Closed { get; }
        void TryClose();
    }
}
