/*
 * Holds whether a presentation is running, plus the presenter's name and avatar address.
 */
using System;

namespace JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus
{
    public interface IPresentationStatusViewModel
    {
        bool IsPresentationInProgress { get; set; }
        string PresenterName { get; set; }
        Uri PresenterAvatarUri { get; set; }
    }
}
