/*
 * Adds two editor transitions to the state machine, each driven by an editor view model:
 * downloading, and uploading coedit offline changes.
 */
using System.Threading.Tasks;
using NorbeTia.ViewModels.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;

namespace NorbeTia.Interfaces
{
    public interface ICoreEditorStateMachine : IEditorStateMachine
    {
        Task StartDownloading(ICoreEditorViewModel editorViewModel);

        Task StartUploadingCoeditOfflineChanges(ICoreEditorViewModel editorViewModel);
    }
}
