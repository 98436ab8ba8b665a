using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Interfaces;
using Caliburn.Micro;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// Holds a stack of dialogs.
    /// </summary>
    [InheritedExport]
    public interface IDialogStackViewModel : INotifyPropertyChangedEx
    {
        /// <summary>
        /// Set the parent width to the dialog stack. Used for shading.
        /// </summary>
        double ParentWidth { set; }

        /// <summary>
        /// Set the parent height to the dialog stack. Used for shading.
        /// </summary>
        double ParentHeight { set; }

        /// <summary>
        /// Collection of the dialogs.
        /// </summary>
        ReadOnlyObservableCollection<IDialogViewModelBase> Dialogs { get; }

        /// <summary>
        /// Whether there is a dialog.
        /// </summary>
        bool HasAnyDialog { get; }

        /// <summary>
        /// Get the top most dialog that will be visible.
        /// </summary>
        IDialogViewModelBase TopMostDialog { get; }

        /// <summary>
        /// Add a dialog.
        /// </summary>
        /// <param name="dialog">Dialog to add.</param>
        void PushDialog(IDialogViewModelBase dialog);

        /// <summary>
        /// Remove a dialog.
        /// </summary>
        /// <returns>Removed dialog.</returns>
        IDialogViewModelBase PopDialog();

        /// <summary>
        /// Remove a dialog if it is the top most.
        /// </summary>
        /// <param name="dialog">Dialog to remove.</param>
        void PopDialogIfTopmost(IDialogViewModelBase dialog);

        /// <summary>
        /// Whether the specified dialog is visible.
        /// </summary>
        /// <typeparam name="TDialog">Dialog type.</typeparam>
        /// <returns>True or false.</returns>
        bool IsDialogVisible<TDialog>() where TDialog : IDialogViewModelBase;

        /// <summary>
        /// Whether a message box is visible.
        /// </summary>
        /// <param name="title">Title of the message box.</param>
        /// <returns></returns>
        bool IsMessageBoxVisible(I18nString title);

        /// <summary>
        /// Whether the specified dialog is visible.
        /// </summary>
        /// <param name="dialog">The dialog to check.</param>
        /// <returns>True or false.</returns>
        bool IsDialogVisible(IDialogViewModelBase dialog);

        /// <summary>
        /// Close the topmost dialog. If the specific type is specified, that only makes sense if the specified dialog is closable, as the specified dialog type here does not get any protection. Settings dialog does.
        /// </summary>
        /// <typeparam name="TDialog">Dialog type.</typeparam>
        void CloseIfTopMostDialog<TDialog>() where TDialog : IDialogViewModelBase;
       
        /// <summary>
        /// Close all dialogs if them being closable.
        /// </summary>
        void CloseAllClosableDialogs();

        /// <summary>
        /// Close all dialogs.
        /// </summary>
        void CloseAll();
    }
}
