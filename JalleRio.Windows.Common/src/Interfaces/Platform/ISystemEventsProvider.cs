/*
 * MEF-exported contract that exposes power mode changes as an observable stream of
 * PowerModeStates.
 */
using System;
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Interfaces.Platform
{
    [InheritedExport]
    public interface ISystemEventsProvider
    {
        IObservable<PowerModeStates> PowerModeStream { get; }
    }
}
