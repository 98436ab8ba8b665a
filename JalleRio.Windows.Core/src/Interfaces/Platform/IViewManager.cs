using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    /// <summary>
    /// Opens windows and file dialogs; dialogs are parented to the given WindowId.
    /// </summary>
    [InheritedExport]
    public interface IViewManager
    {
        /// <summary>
        /// Opens the editor from OpenLorvinoArgs and reports the outcome as an
        /// OpenEditorViewResult.
        /// </summary>
        OpenEditorViewResult OpenEditorView(OpenLorvinoArgs args);

        /// <summary>
        /// Asks for a file name
        /// </summary>
        string PromptUserFileSelection(WindowId windowId, string filter);

        /// <summary>
        /// Asks for multiple file names
        /// </summary>
        string[] PromptUserFilesSelection(WindowId windowId, string filter);

        /// <summary>
        /// Asks for the path and name of the output file.
        /// </summary>
        string PromptUserFileSaveSelection(WindowId windowId, string filter, string defaultFileName = null);

        /// <summary>
        /// Modal; ShowModelessDialog below returns without waiting for the dialog to close.
        /// </summary>
        void ShowDialog(IDialogViewModelBase dialog);

        void ShowModelessDialog(IDialogViewModelBase dialog);

        void ShowLorvinoEditorWindowInFullScreen(WindowId windowId);

        void RestoreLorvinoEditorWindow(WindowId windowId);

        void FocusOnEditor(WindowId windowId);

        /// <summary>
        /// Closes every window except the main one.
        /// </summary>
        void CloseAllNonMainWindows();

        string PromptUserFolderSelection(WindowId windowId, string description);
    }
}
