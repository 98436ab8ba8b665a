/*
 * Creates view models by resolving them from the Caliburn.Micro IoC container, and adds follow
 * content where needed.
 */
using Caliburn.Micro;
using NorbeTia.Interfaces;
using NorbeTia.ViewModels.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Desktop.Utils.App;

namespace NorbeTia.Utils.App
{
    public class CoreViewModelFactory : ViewModelFactory, ICoreViewModelFactory
    {
        public IFollowViewModel CreateFollowVM(FollowHtml followHtml)
        {
            var followVm = IoC.Get<IFollowViewModel>();
            // FollowHtml is assigned after resolution, so the view model must not need it during
            // construction.
            followVm.FollowHtml = followHtml;
            return followVm;
        }

        public ICoreShareDialogViewModel CreateShareDialogVM() => IoC.Get<ICoreShareDialogViewModel>();
    }
}
