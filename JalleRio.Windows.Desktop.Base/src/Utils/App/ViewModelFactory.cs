/*
 * Resolves editor and dialog view models from the Caliburn.Micro IoC container, one interface per
 * method, so callers ask the factory instead of the container.
 */
using Caliburn.Micro;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Desktop.Utils.App
{
	public class ViewModelFactory : IViewModelFactory
	{
		public IEditorViewModel CreateEditorVM()
		{
			// Whether this returns a fresh or a shared instance depends on how the container
			// registered the type.
			return IoC.Get<IEditorViewModel>();
		}

		public IAddLorvinoToFolderDialogViewModel CreateAddLorvinoToFolderDialogVM()
		{
			return IoC.Get<IAddLorvinoToFolderDialogViewModel>();
		}
		
		public IFeedbackDialogViewModel CreateFeedbackDialogVM()
		{
			return IoC.Get<IFeedbackDialogViewModel>();
		}

		public IPresentDialogViewModel CreatePresentDialogVM()
		{
			return IoC.Get<IPresentDialogViewModel>();
		}

		public ITermsOfUseDialogViewModel CreateTermsOfUseDialogVM()
		{
			return IoC.Get<ITermsOfUseDialogViewModel>();
		}
	}
}
