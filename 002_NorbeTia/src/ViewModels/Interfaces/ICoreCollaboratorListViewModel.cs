using System;
using System.Reactive;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models.Share;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace NorbeTia.ViewModels.Interfaces
{
    public interface ICoreCollaboratorListViewModel : ICollaboratorListViewModel
    {
        IObservable<Unit> FirstCoeditCollaboratorInvited { get; }
        IObservable<SharingInformation> SharingInformationAcquired { get; }
        UserId CurrentUserId { get; }
    }
}
