/*
 * Extends IResourceHandler with a setter method for a child view model of type T.
 */
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface IResourceHandler<T> : IResourceHandler where T : IChildViewModel
    {
        void SetLorvinoViewModel(T viewModel);
    }
}
