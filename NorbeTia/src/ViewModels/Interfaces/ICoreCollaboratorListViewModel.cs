/*
 * Collaborator list for a presentation, filled by InitializeCollaboratorList, which reports
 * success. Observables signal when sharing information arrives, when the first coedit collaborator
 * is invited, and when the current user is removed. CurrentUserId is the value
 * LorvinoCollaboratorItemExtensions compares to flag the current user's item.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Lorvino;
using System.Reactive;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models.Share;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace NorbeTia.ViewModels.Interfaces
{
    public interface ICoreCollaboratorListViewModel : ICollaboratorListViewModel, INotifyPropertyChanged
    {
        IObservable<Unit> FirstCoeditCollaboratorInvited { get; }
        IObservable<SharingInformation> SharingInformationAcquired { get; }
        UserId CurrentUserId { get; }
        IObservable<Unit> CurrentUserRemovedFromLorvino { get; }
        Task<bool> InitializeCollaboratorList(LorvinoDescriptor lorvinoDescriptor, bool showInEditor);
    }
}
