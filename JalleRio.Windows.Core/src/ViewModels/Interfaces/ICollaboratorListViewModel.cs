using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Common.Services.Models.Share;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Reactive;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// Collaborator list view model.
    /// </summary>
    public interface ICollaboratorListViewModel
    {
        /// <summary>
        /// Should Invite collaborator function be visible.
        /// </summary>
        bool IsInviteCollaboratorVisible { get; }

        /// <summary>
        /// Whether to view the current user as owner.
        /// </summary>
        bool IsOwner { get; set; }

        /// <summary>
        /// Lorvino Descriptor that is viewed.
        /// </summary>
        LorvinoDescriptor LorvinoDescriptor { get; }

        /// <summary>
        /// Contributor types that can be chosen.
        /// </summary>
        ContributionType[] AllowedContributorTypes { get; }

        /// <summary>
        /// Default contribution type.
        /// </summary>
        ContributionType DefaultContributorType { get; }

        /// <summary>
        /// The current collaborators.
        /// </summary>
        ObservableCollection<LorvinoCollaboratorItem> CollaboratorItems { get; }

        /// <summary>
        /// What type of collaborator should be chosen.
        /// </summary>
        ContributionType SelectedContributorType { get; set; }

        /// <summary>
        /// Whether the editor is opened and the User have permissions on current lorvino.
        /// </summary>
        bool CanRemoveOwnUserWhileEditorIsOpen { get; }
        /// <summary>
        /// Whether removing collaborators is enabled.
        /// </summary>
        bool CanRemoveCollaborators { get; set; }
        /// <summary>
        /// Is the editor opened.
        /// </summary>
        bool IsEditorOpen { get; }
        /// <summary>
        /// Is there a network error.
        /// </summary>
        bool IsNetworkErrorVisible { get; }
        /// <summary>
        /// Is there a collaborator error.
        /// </summary>
        bool IsCollaboratorErrorVisible { get; }
        /// <summary>
        /// Number of current collaborators
        /// </summary>
        int NumberOfCollaborators { get; }
        /// <summary>
        /// Can the current user invite others for edit.
        /// </summary>
        bool CanInviteForEdit { get; set; }
        /// <summary>
        /// Can the current user invite others for view.
        /// </summary>
        bool CanInviteForView { get; set; }
        /// <summary>
        /// Is the current user in offline mode.
        /// </summary>
        bool IsOffline { get; }
        /// <summary>
        /// Can the current user remove him or her.
        /// </summary>
        bool CanRemoveOwnUser { get; }
        /// <summary>
        /// Can the current user change him or her.
        /// </summary>
        bool CanModifyOwnUser { get; }
        /// <summary>
        /// Does current user has been removed message have to be shown.
        /// </summary>
        bool CurrentUserHasBeenRemovedFromTheLorvinoErrorMessageVisible { get; }
        /// <summary>
        /// Does collaborator already added message have to be shown.
        /// </summary>
        bool CollaboratorAlreadyAddedErrorMessageVisible { get; }
        /// <summary>
        /// Does email sent to collaborator message have to be shown.
        /// </summary>
        bool EmailSentToLorvinoUserMessageVisible { get; }
        /// <summary>
        /// Does invite sent to not lorvino user message have to be shown.
        /// </summary>
        bool InviteSentToNotLorvinoUserMessageVisible { get; }
        /// <summary>
        /// Does invite collaborator failed user message have to be shown.
        /// </summary>
        bool InviteCollaboratorFailedMessageVisible { get; }
        /// <summary>
        /// Does remove collaborator failed user message have to be shown.
        /// </summary>
        bool RemoveCollaboratorFailedErrorMessageVisible { get; }
        /// <summary>
        /// Does change collaborator permission failed message have to be shown.
        /// </summary>
        bool ChangeCollaboratorPermissionsFailedErrorMessageVisible { get; }
        /// <summary>
        /// Does initialization of shared dialog failed message have to be shown.
        /// </summary>
        bool InitializingShareDialogFailedErrorMessageVisible { get; }
        /// <summary>
        /// Does email is not valid message have to be shown.
        /// </summary>
        bool EmailIsNotValidErrorMessageVisible { get; }
        /// <summary>
        /// The user that is to be added.
        /// </summary>
        string UserToAdd { get; set; }

        /// <summary>
        /// Remove the collaborator from the current lorvino.
        /// </summary>
        /// <param name="collaborator">The colaborator to remove.</param>
        /// <returns></returns>
        Task<RemoveCollaboratorResult> RemoveCollaboratorFromLorvino(LorvinoCollaboratorItem collaborator);

        /// <summary>
        /// Change access rights of the collaborator.
        /// </summary>
        /// <param name="collaborator">Collaborator to change.</param>
        /// <param name="contributionType">ContributionType to change to.</param>
        /// <returns></returns>
        Task ChangeCollaboratorPermissions(LorvinoCollaboratorItem collaborator, ContributionType contributionType);

        /// <summary>
        /// Disable a message that is available during a time span, or until someone uses the editor.
        /// </summary>
        /// <param name="userInputStream">Stream of user input, e.g. navigation within the main shell.</param>
        /// <param name="propertyToSet">Expression object. The property that will be disabled.</param>
        /// <param name="visibleSeconds">Number of visible seconds.</param>
        void ShowMessageUntilUserInputOrTimeSpan(IObservable<Unit> userInputStream, Expression<Func<bool>> propertyToSet, int visibleSeconds = 5);

        /// <summary>
        /// Invite the selected collaborator.
        /// </summary>
        /// <returns></returns>
        Task InviteCollaborator();

        /// <summary>
        /// Try to remove the specified collaborator.
        /// </summary>
        /// <param name="collaborator">Collaborator to remove.</param>
        /// <returns>true if the remove was successful, false otherwise</returns>
        Task<bool> RemoveCollaboratorServiceCallAsync(LorvinoCollaboratorItem collaborator);

        /// <summary>
        /// Whether the Add button is enabled.
        /// </summary>
        bool IsAddEnabled { get; }

        /// <summary>
        /// Whether the current user may invite collaborators for more than one role.
        /// </summary>
        bool IsCapableOfInvitingToMultipleRole { get; }

        /// <summary>
        /// Whether the current user may invite others with comment access.
        /// </summary>
        bool CanInviteForComment { get; }

        /// <summary>
        /// Error message to be shown when the invitation fails.
        /// </summary>
        I18nString InvitationFailedErrorMessage { get; }

        /// <summary>
        /// Message to be shown when the collaborator does not have the needed permissions.
        /// </summary>
        I18nString CollaboratorHasNoPermissionMessage { get; }
    }

    /// <summary>
    /// ViewModel of the collaborator list.
    /// </summary>
    /// <typeparam name="TShareInformation">The type that describes everything needed to determine the creator of the lorvino.</typeparam>
    [InheritedExport]
    public interface ICollaboratorListViewModel<TShareInformation> : ICollaboratorListViewModel, INotifyPropertyChanged,  IDisposable
    {
        /// <summary>
        /// Initialize the collaborator list.
        /// </summary>
        /// <param name="lorvinoDescriptor">Lorvino descriptor to be shared.</param>
        /// <param name="showInEditor">In editor or in outline window.</param>
        /// <param name="shareInformation">Additional things needed to determine the creator of the lorvino.</param>
        Task<bool> InitializeCollaboratorList(LorvinoDescriptor lorvinoDescriptor, bool showInEditor, TShareInformation shareInformation);

        /// <summary>
        /// Tries to refresh the collaborators list from server.
        /// </summary>
        /// <param name="shareInformation">Additional things needed to determine the creator of the lorvino.</param>
        /// <returns>True, if refresh is successful; otherwise false</returns>
        bool InitializeCollaboratorListFromServer(TShareInformation shareInformation);

        /// <summary>
        /// Event raised when the current user has been removed from the lorvino.
        /// </summary>
        IObservable<Unit> CurrentUserRemovedFromLorvino { get; }
    }
}
