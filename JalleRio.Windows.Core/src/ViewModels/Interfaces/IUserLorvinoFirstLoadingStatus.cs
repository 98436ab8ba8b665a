/*
 * Tracks first-load progress text and whether any descriptor has loaded, with a bool stream of
 * that flag's changes.
 */
using System;
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    [InheritedExport]
    public interface IUserLorvinoFirstLoadingStatus : IDisposable
    {
        string ProgressText { get; set; }
        bool IsAnyLorvinoDescriptorLoaded { get; set; }
        IObservable<bool> IsAnyLorvinoDescriptorLoadedChanged { get; }
    }
}
