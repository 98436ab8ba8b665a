using System;
using System.ComponentModel.Composition;
using System.Reactive;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// InheritedExport makes every implementation of this interface exported through MEF under the
    /// interface type.
    /// </summary>
    [InheritedExport]
    public interface IAddLorvinoToFolderDialogViewModel: IDialogViewModelBaseWithResult<AddLorvinoToFolderDialogResult>, IDisposable
    {
        /// <summary>
        /// Gives the dialog the Lorvino that will be added to a folder.
        /// </summary>
        void Initialize(LorvinoDescriptor lorvinoDescriptor);
        bool IsAddToFolderButtonEnabled { get; }
    }
}
