using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Platform;
using System;
using System.ComponentModel.Composition;
using System.Reactive;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// Represents a dialog view model that holds a stack of other child dialogs.
    /// </summary>
    public interface IDialogViewModelBase : IDisposable
    {
        /// <summary>
        /// Window id of the parent.
        /// </summary>
        WindowId ParentWindowId { get; }

        /// <summary>
        /// Observable that signals if the dialogs are closed.
        /// </summary>
        IObservable<Unit> DialogClosed { get; }

        /// <summary>
        /// Client initiated request to close themselves.
        /// </summary>
        void Close();

        /// <summary>
        /// Set whether this view model is currently shown in the UI.
        /// </summary>
        bool IsTopMost { get; set; }

        /// <summary>
        /// Whether a dialog can close itself without a preceeding user action - either timed out, uploaded succesfully, or uploading was cancelled as it was not needed any more.
        /// </summary>
        bool IsAutomaticallyClosable { get; }

        /// <summary>
        /// Get whether this is a modeless dialog that only shows in a window. It is special, so it will be treated differently.
        /// </summary>
        bool IsModeless { get; }

        /// <summary>
        /// Get or set the parent width of the dialog. Useful if a dialog is not in the parent.
        /// </summary>
        double ParentWidth { get; set; }

        /// <summary>
        /// Get or set the parent height of the dialog. Useful if a dialog is not in the parent.
        /// </summary>
        double ParentHeight { get; set; }
    }

    /// <summary>
    /// Derived from IDialogViewModelBase and allows for closing of a dialog with a custom result.
    /// </summary>
    /// <typeparam name="T">The custom result of a dialog.</typeparam>
    public interface IDialogViewModelBaseWithResult<T> : IDialogViewModelBase where T : DialogResult
    {
        /// <summary>
        /// Wait for the result of a dialog. The call will block until the result is present. 
        /// </summary>
        /// <remarks>Exists for integration test purposes.</remarks>
        /// <returns>The custom result of a dialog.</returns>
        T WaitForResult();

        /// <summary>
        /// Wait for the result of a dialog.
        /// </summary>
        /// <remarks>Exists for integration test purposes.</remarks>
        /// <returns>The custom result of a dialog.</returns>
        System.Threading.Tasks.Task<T> WaitForResultAsync();
    }
}
