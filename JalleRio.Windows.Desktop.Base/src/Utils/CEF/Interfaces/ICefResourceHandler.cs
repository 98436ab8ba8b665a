/*
 * Disposable resource-side counterpart of ICefRequestHandler. It shares the observables, opening
 * mode, IsProcessing and SignalDisposeRequested, but sets the descriptor by method. It adds a
 * filter test on a CefRequest and Clone, which returns a CefGlue CefResourceHandler.
 */
using System;

using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface ICefResourceHandler : IDisposable
    {
        IObservable<FileDialogInformation> FileDialogRequested { get; }

        IObservable<KeyboardHandlingType> KeyboardHandlingChangeRequested { get; }

        void SetLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor);

        bool IsFilteringRequest(CefRequest request);

        /// <summary>
        /// Clone returns the CefGlue base type, not ICefResourceHandler.
        /// </summary>
        CefResourceHandler Clone();

        bool IsProcessing { get; }

        void SignalDisposeRequested();

        void SetOpeningMode(LorvinoOpeningMode openingMode);
    }
}
