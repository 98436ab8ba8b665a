/*
 * Disposable wrapper around a CefGlue CefRequestHandler. It carries the Lorvino descriptor, takes
 * an opening mode, and publishes file dialog requests and keyboard handling changes as
 * observables. IsProcessing and SignalDisposeRequested let callers check for ongoing work and
 * signal that disposal was requested.
 */
using System;

using Xilium.CefGlue;

using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface ICefRequestHandler : IDisposable
    {
        CefRequestHandler CefRequestHandler { get; }

        LorvinoDescriptor LorvinoDescriptor { get; set; }

        IObservable<FileDialogInformation> FileDialogRequested { get; }

        IObservable<KeyboardHandlingType> KeyboardHandlingChangeRequested { get; }

        void SetOpeningMode(LorvinoOpeningMode openingMode);

        bool IsProcessing { get; }

        void SignalDisposeRequested();
    }
}
