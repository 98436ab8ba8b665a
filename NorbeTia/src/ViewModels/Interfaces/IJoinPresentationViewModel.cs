/*
 * Screen for joining a presentation, hosted by a conductor, with a toggle for showing additional
 * links.
 */
using Caliburn.Micro;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace NorbeTia.ViewModels.Interfaces
{
    public interface IJoinPresentationViewModel : IScreen, IConductorItemViewModel
    {
        bool IsDisplayingAdditionalLinks { get; set; }
    }
}
