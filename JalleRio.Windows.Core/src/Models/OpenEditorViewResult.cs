/*
 * Pairs an editor view model with a flag saying whether that editor was already open. Both values
 * are fixed at construction.
 */
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Models
{
    public class OpenEditorViewResult
    {
        public OpenEditorViewResult(bool alreadyOpened, IEditorViewModel editorViewModel)
        {
            AlreadyOpened = alreadyOpened;
            EditorViewModel = editorViewModel;
        }

        public bool AlreadyOpened { get; }
        public IEditorViewModel EditorViewModel { get; }
    }
}
