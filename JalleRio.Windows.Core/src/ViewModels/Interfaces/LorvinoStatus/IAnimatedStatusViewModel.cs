/*
 * Runs a fade transition in two awaitable steps, one to start it and one to finish it.
 */
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus
{
    public interface IAnimatedStatusViewModel
    {
        Task StartFadeTransitionAsync();
        Task FinishFadeTransitionAsync();
    }
}
