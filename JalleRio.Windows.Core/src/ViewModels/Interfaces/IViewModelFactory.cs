/*
 * Creates the editor view model and four dialog view models, one method each, none taking
 * arguments.
 */
namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    public interface IViewModelFactory
    {
        IEditorViewModel CreateEditorVM();
        IAddLorvinoToFolderDialogViewModel CreateAddLorvinoToFolderDialogVM();
        IFeedbackDialogViewModel CreateFeedbackDialogVM();
        IPresentDialogViewModel CreatePresentDialogVM();
        ITermsOfUseDialogViewModel CreateTermsOfUseDialogVM();
    }
}
