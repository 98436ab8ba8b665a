/*
 * Creates the follow view model bound to given follow content, and creates the share dialog view
 * model.
 */
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using NorbeTia.ViewModels.Interfaces;

namespace NorbeTia.Interfaces
{
    public interface ICoreViewModelFactory : IViewModelFactory
    {
        IFollowViewModel CreateFollowVM(FollowHtml followHtml);

        ICoreShareDialogViewModel CreateShareDialogVM();
    }
}
