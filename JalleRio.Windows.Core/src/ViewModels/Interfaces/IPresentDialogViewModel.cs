/*
 * Declares a view model for the present dialog that produces a PresentDialogResult and is also
 * IDisposable, so whoever holds it should dispose it when done.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// InheritedExport makes each implementing class a MEF export under this interface.
    /// </summary>
    [InheritedExport]
    public interface IPresentDialogViewModel : IDialogViewModelBaseWithResult<PresentDialogResult>, IDisposable
    {
        /// <summary>
        /// Must be called before the dialog is used.
        /// </summary>
        Task InitializePresentDialog(LorvinoDescriptor lorvinoDescriptor, bool showInEditorWindow, bool fromShare);
    }
}
