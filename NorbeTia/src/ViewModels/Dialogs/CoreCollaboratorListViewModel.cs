namespace NorbeTia.ViewModels.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive;
    using System.Reactive.Subjects;
    using System.Threading.Tasks;
    using Models;
    using NorbeTia.ViewModels.Interfaces;
    using JalleRio.Windows.Common.Models;
    using JalleRio.Windows.Common.Services.Interfaces;
    using JalleRio.Windows.Common.Services.Models;
    using JalleRio.Windows.Common.Services.Models.Share;
    using JalleRio.Windows.Common.Services.Utils;
    using JalleRio.Windows.Common.Utils;
    using JalleRio.Windows.Core.Models;
    using JalleRio.Windows.Core.Models.Enums;
    using JalleRio.Windows.Core.Models.Logging;
    using JalleRio.Windows.Core.ViewModels;
    using JalleRio.Windows.Core.ViewModels.Dialogs;
    using JalleRio.Windows.Core.Interfaces;
    using JalleRio.Windows.Core.Interfaces.Logging;
    using JalleRio.Windows.Core.Interfaces.Platform;
    using JalleRio.Windows.Common.Interfaces;
    using JalleRio.Windows.Core.ViewModels.Interfaces;
    using JalleRio.Windows.Desktop.ViewModels;
    using JalleRio.Windows.Common.Interfaces.Platform;

    /// <summary>
    /// This abstract class pools together common functionality of collaborator and co-editor list from two angles.
    /// Both of them contains a self-titled list and with the help of services, they are able to manage them.
    /// </summary>
    public class CoreCollaboratorListViewModel : CollaboratorListViewModel, ICoreCollaboratorListViewModel
    {
        private readonly ITranslationManager translationManager;

        private readonly IShareService shareService;

        private readonly IShareLoggingHelper shareLoggingHelper;

        private readonly ICollaborateService collaborateService;

        private readonly UserId currentUserId;

        /// <summary>
        /// Stays true until a co-editor who is a Lorvino user is invited, or until loading finds
        /// more than one editor or owner; it makes the first-co-editor event fire at most once per
        /// list.
        /// </summary>
        private bool reloadEditorWithCoeditIfFirstCollaboratorAdded = true;

        private readonly Subject<Unit> firstCoeditCollaboratorInvited = new Subject<Unit>();

        private readonly Subject<SharingInformation> sharingInformationAcquired = new Subject<SharingInformation>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreCollaboratorListViewModel" /> class.
        /// Pool together common functionality of collaborator and co-editor list.
        /// </summary>
        /// <param name="connectionHealthChecker">Used for displaying No Internet connection display.</param>
        /// <param name="editorStatusMonitor">Used for acquiring the information if path is opened in the editor.</param>
        /// <param name="lorvinoContactListStore">Used for identifying lorvinoContacts.</param>
        /// <param name="translationManager">Used for translating messages.</param>
        /// <param name="shareService">Used for communication with shareservices.</param>
        /// <param name="shareLoggingHelper">Used for communication with sharelogginghelperserivces.</param>
        /// <param name="collaborateService">Used for communication with collaborate services.</param>
        /// <param name="preferencesDataStorage">Used for providing information regarding logged in user.</param>
        /// <param name="dialogDisplayer">Used for displaying license expiration dialog.</param>
        public CoreCollaboratorListViewModel(
            IConnectionHealthChecker connectionHealthChecker,
            IEditorStatusMonitor editorStatusMonitor,
            ILorvinoContactListStore lorvinoContactListStore,
            ITranslationManager translationManager,
            IShareService shareService,
            IShareLoggingHelper shareLoggingHelper,
            ICollaborateService collaborateService,
            IPreferencesDataStorage preferencesDataStorage,
            IDialogDisplayer dialogDisplayer)
            : base(
                  connectionHealthChecker,
                  editorStatusMonitor,
                  lorvinoContactListStore,
                  dialogDisplayer)
        {
            this.translationManager = translationManager;
            this.shareService = shareService;
            this.shareLoggingHelper = shareLoggingHelper;
            this.collaborateService = collaborateService;

            this.currentUserId = preferencesDataStorage.UserAccount.UserId;
        }

        /// <summary>
        ///  Gets Id of the current user.
        /// </summary>
        public UserId CurrentUserId
        {
            get { return this.currentUserId; }
        }

        /// <summary>
        ///  Gets allowed CollaboratorTypes. In case of Core Desktop this is both view (CollaboratorType) and edit (CoEditor).
        /// </summary>
        public override ContributionType[] AllowedContributorTypes
        {
            get
            {
                return new ContributionType[]
                    {
                        ContributionType.Editor,
                        ContributionType.Viewer,
                    };
            }
        }

        /// <summary>
        ///  Gets DefaultContributorType. In case of Core Desktop this is CoEditor.
        /// </summary>
        public override ContributionType DefaultContributorType
        {
            get { return ContributionType.Editor; }
        }

        /// <summary>
        ///  Gets value which indicates if current user can remove itself from a collaboratorList.
        /// </summary>
        public override bool CanRemoveOwnUser
        {
            get { return true; }
        }

        /// <summary>
        ///  Gets a value indicating whether the user can modify the collaborator list (Add / Change Permission) for its Presezi.
        /// </summary>
        public override bool CanModifyOwnUser
        {
            get { return true; }
        }

        /// <summary>
        ///  Gets a value indicating whether current user can remove itself from a collaboratorList, while the editor is open.
        /// </summary>
        public override bool CanRemoveOwnUserWhileEditorIsOpen
        {
            get { return false; }
        }

        /// <summary>
        /// Gets message to show, if a collaborator receives coedit rights but is not JalleRio Core licensee.
        /// </summary>
        public override string CollaboratorHasNoPermissionMessage
        {
            get { return this.translationManager.GetTranslation("CoreLicenseRequired"); }
        }

        /// <summary>
        /// Gets the observable for setting up a subscription for the event of the first coedit collaborator.
        /// </summary>
        public IObservable<Unit> FirstCoeditCollaboratorInvited => this.firstCoeditCollaboratorInvited;

        /// <summary>
        /// Gets the observable for setting up a subscription for the event of sharing information acquiring.
        /// </summary>
        public IObservable<SharingInformation> SharingInformationAcquired => this.sharingInformationAcquired;

        /// <summary>
        ///  Gets a value indicating whether the place holder text is visible or not. In case of Core Desktop it is not.
        /// </summary>
        public override bool IsPlaceHolderTextVisible => false;

        /// <summary>
        ///  Service call, that invites the collaborator to the Lorvino with the given permission.
        ///  Adds the new collaborator object to the collaborators list, shows a message for 5 seconds,
        ///  and logs this new event.
        /// </summary>
        /// <returns>The <see cref="Task"/>.</returns>
        public override async Task InviteCollaborator()
        {
            // Signals the start of a new attempt, which dismisses any message still shown from a
            // previous one.
            this.addContributorStream.OnNext(Unit.Default);

            // Read before the awaits so the logged role and the first-co-editor check use the type
            // chosen when the invite started.
            var canEdit = this.SelectedContributorType == ContributionType.Editor;

            // if user is invalid, stops the invitation
            var email = this.UserToAdd;

            if (!this.IsValidEmail(email))
            {
                this.ShowMessageUntilUserInputOrTimeSpan(
                    this.addContributorStream, () => this.EmailIsNotValidErrorMessageVisible, 5);
                this.LogInviteCollaborator(email, canEdit, false, false, null, false);
                return;
            }

            // if user is already added to the list, stops the invitation
            var collaboratorAlreadyInTheList = this.CollaboratorItems.FirstOrDefault(p => p.Email == email);
            // The match is by exact email string, so a difference only in letter case is not
            // detected as a duplicate here.
            if (collaboratorAlreadyInTheList != null)
            {
                this.ShowMessageUntilUserInputOrTimeSpan(
                    this.addContributorStream, () => this.CollaboratorAlreadyAddedErrorMessageVisible, 5);
                // The existing item's IsLorvinoUser value is passed for both the contact flag and
                // the user flag.
                this.LogInviteCollaborator(email, canEdit, collaboratorAlreadyInTheList.IsLorvinoUser, collaboratorAlreadyInTheList.IsLorvinoUser, collaboratorAlreadyInTheList.Id, false);
                return;
            }

            // create the contributor item for the new collaborator
            var isContact = this.GetLorvinoContact(email) != null;
            var collaboratorItem = new LorvinoCollaboratorItem(this, email, this.SelectedContributorType);

            // check if we could invite this user to Core
            var bCanBeInvitedToCore = await this.CanBeInvitedToCore(email);
            if (!bCanBeInvitedToCore)
            {
                this.ShowMessageUntilUserInputOrTimeSpan(
                    this.addContributorStream, () => this.CollaboratorHasNoPermissionMessageVisible, 5);
                this.LogInviteCollaborator(email, canEdit, isContact, true, UserId.Invalid, false);
                return;
            }

            // remember whether this is the first co-editor invited to the Lorvino
            var firstCoeditCollaborator = this.reloadEditorWithCoeditIfFirstCollaboratorAdded && canEdit;
            
            // Inserted optimistically at the top before the service answers; it is removed again
            // if the call fails.
            this.CollaboratorItems.Insert(0, collaboratorItem);
            // The input box is cleared at once, so the email has to be taken from the local
            // variable from here on.
            this.UserToAdd = string.Empty;

            // setup properties of the new collaborator from UI
            var permissions = this.GetLorvinoSharePermissions(canEdit);
            
            var inviteResult = await this.shareService.SetCollaboratorPermissionsAsync(this.LorvinoDescriptor.Oid, email, permissions, true);

            // check result
            if (inviteResult.IsSucceeded())
            {
                // refresh the collaborator item with the value returned from the service
                collaboratorItem.UpdateBy(inviteResult.Collaborator);

                // Only Lorvino users have a meaningful Id; invitees who are not users are logged
                // with UserId.Invalid.
                var collaboratorId = collaboratorItem.IsLorvinoUser ? collaboratorItem.Id : UserId.Invalid;

                this.NumberOfCollaborators += 1;
                this.LogInviteCollaborator(email, canEdit, isContact, collaboratorItem.IsLorvinoUser, collaboratorId, true);

                if (collaboratorItem.IsLorvinoUser)
                {
                    this.ShowMessageUntilUserInputOrTimeSpan(
                        this.addContributorStream, () => this.EmailSentToLorvinoUserMessageVisible, 5);
                    if (firstCoeditCollaborator)
                    {
                        // Cleared before the event is raised so that a handler re-entering the
                        // method cannot fire it again.
                        this.reloadEditorWithCoeditIfFirstCollaboratorAdded = false;
                        this.firstCoeditCollaboratorInvited.OnNext(Unit.Default);
                    }
                }
                else
                {
                    this.ShowMessageUntilUserInputOrTimeSpan(
                        this.addContributorStream, () => this.InviteSentToNotLorvinoUserMessageVisible, 5);
                }
            }
            else
            {
                // set a failure message
                var collaboratorId = collaboratorItem.IsLorvinoUser ? collaboratorItem.Id : UserId.Invalid;
                this.LogInviteCollaborator(email, canEdit, isContact, collaboratorItem.IsLorvinoUser, collaboratorId, false);
                
                // Reverts the optimistic insert; NumberOfCollaborators was not incremented on this
                // path, so it stays correct.
                this.CollaboratorItems.Remove(collaboratorItem);
                // The email is shortened to 35 characters so a long address cannot stretch the
                // 20-second failure message.
                this.InvitationFailedErrorMessage = string.Format(this.translationManager.GetTranslation("FailedToAddCollaborator"), email.Truncate(35, true));
                this.ShowMessageUntilUserInputOrTimeSpan(
                    this.addContributorStream, () => this.InviteCollaboratorFailedMessageVisible, 20);
            }
        }

        /// <summary>
        ///  Service call, that changes the permission of a collaborator.
        ///  Changes the ContributionType of the lorvinoCollaboratorItem object by the given permission,
        ///  and logs this event.
        /// </summary>
        /// <param name="collaborator">The collaborator item, for which the ContributionType has to be changed.</param>
        /// <param name="contributionType">New ContributionType.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        public override async Task ChangeCollaboratorPermissions(LorvinoCollaboratorItem collaborator, ContributionType contributionType)
        {
            // return if there's nothing to change
            var canEdit = contributionType == ContributionType.Editor;
            // Nothing to do and no service call or log entry when the role is unchanged.
            if (collaborator.ContributionType == contributionType)
            {
                return;
            }

            // Marks the row busy while the call runs; it is reset at the end on both success and
            // failure.
            collaborator.IsInProgress = true;

            // change the collaborator's permissions
            var permissions = this.GetLorvinoSharePermissions(canEdit);
            var changeResult = await this.shareService.SetCollaboratorPermissionsAsync(this.LorvinoDescriptor.Oid, collaborator.Email, permissions, false);
            this.LogChangeCollaboratorPermissions(collaborator, canEdit, changeResult);

            // validate the returned errorCode
            if (changeResult.IsSucceeded())
            {
                collaborator.ContributionType = contributionType;

                // Downgrading yourself to viewer takes away your own edit, invite and remove
                // rights locally, without reloading from the server.
                if (!canEdit && collaborator.Id == this.CurrentUserId)
                {
                    this.CanRemoveCollaborators = false;
                    this.CanInviteForEdit = false;
                    this.LorvinoDescriptor.CanEdit = false;
                }
            }
            else
            {
                // show the failure message
                this.ShowMessageUntilUserInputOrTimeSpan(
                    new Subject<Unit>(), () => this.ChangeCollaboratorPermissionsFailedErrorMessageVisible, 5);
            }

            collaborator.IsInProgress = false;
        }

        /// <summary>
        /// Service call, that initializes allcollaborators.
        /// With using the service, having the Sharing information of a given Lorvino, this method is
        /// able to load the collaborators list into the given collaboratorItems.
        /// Also, to enable adding new collaborators to the list, the given list of the already invited
        /// collaborators is stored into a specific member.
        /// </summary>
        /// <returns>Bool value that detemines if the collaborators were initialized.</returns>
        public override async Task<bool> InitializeCollaboratorListFromServerAsync()
        {
            var sharingInfo = await this.shareService.GetSharingInformationAsync(this.LorvinoDescriptor.Oid);

            // if sharing info is null, set error message visible
            if (sharingInfo?.Editors == null || sharingInfo.Viewers == null)
            {
                this.InitializingShareDialogFailedErrorMessageVisible = true;
                return false;
            }

            // Set while we wait for the service to communicate permissions on a per collaborator basis
            this.CanInviteForEdit = sharingInfo.CanInviteForEdit;
            // View invites follow the edit right, and comment invites are never offered.
            this.CanInviteForView = this.CanInviteForEdit;
            this.CanInviteForComment = false;
            this.CanRemoveCollaborators = sharingInfo.CanRemoveCollaborator || sharingInfo.IsOwner;
            this.SelectedContributorType = this.CanInviteForEdit ? ContributionType.Editor : ContributionType.Viewer;
            // Raised before the list is built, so subscribers get the sharing info even when
            // loading later fails because the current user was removed.
            this.sharingInformationAcquired.OnNext(sharingInfo);
            this.IsOwner = sharingInfo.IsOwner;

            return this.LoadCollaborators(sharingInfo);
        }

        /// <summary>
        /// Service call to remove the collaborator from the Lorvino.
        /// </summary>
        /// <param name="collaborator">Collaborator to remove.</param>
        /// <returns>Bool value, that indicates if the operation was successfull or not.</returns>
        public override async Task<bool> RemoveCollaboratorServiceCallAsync(LorvinoCollaboratorItem collaborator)
        {
            return await this.shareService.RemoveCollaboratorAsync(this.LorvinoDescriptor.Oid, collaborator.Id);
        }
        
        /// <summary>
        /// Utility method for collabortor and co-editor logging.
        /// </summary>
        /// <param name="email">Email of the contact.</param>
        /// <param name="canEdit">Indicates if co-editor or only collaborator was attempted to be invited.</param>
        /// <param name="isContact">Indocates if the contact already was in the LorvinoContactList.</param>
        /// <param name="isLorvinoUser">Indicates if the contact is a Lorvino User.</param>
        /// <param name="contactId">The Id of the user.</param>
        /// <param name="isSucceeded">Indicates the success of the invitation.</param>
        private void LogInviteCollaborator(string email, bool canEdit, bool isContact, bool? isLorvinoUser, UserId contactId, bool isSucceeded)
        {
            this.shareLoggingHelper.LogAddCollaborator(this.LorvinoDescriptor, email, canEdit, isContact, isLorvinoUser, contactId, isSucceeded);
        }

        /// <summary>
        /// Checks with the service whether the given email address can be invited to a Core Lorvino.
        /// </summary>
        /// <param name="email">The email address whose belonging is to be checked</param>
        /// <returns>False if the email address can only be invited to Pitch, otherwise true.</returns>
        private async Task<bool> CanBeInvitedToCore(string email)
        {
            CanBeInvitedResult canBeInvitedEmail = await this.collaborateService.CanBeInvited(email);

            // Allows the invite when the service returns null, or when the address is not limited
            // to Pitch; it is refused only when Pitch is allowed and Core is not.
            return canBeInvitedEmail == null || canBeInvitedEmail.CanBeInvitedToCore || !canBeInvitedEmail.CanBeInvitedToPitch;
        }

        /// <summary>
        /// Utility method for collabortor and co-editor logging.
        /// </summary>
        /// <param name="collaborator">The lorvinoCollaboratorItem, whose permissions got changed.</param>
        /// <param name="canEdit">Indicates if co-editor or only collaborator was attempted to be invited.</param>
        /// <param name="result">Indicates the success of the the change.</param>
        private void LogChangeCollaboratorPermissions(LorvinoCollaboratorItem collaborator, bool canEdit, SetSharePermissionResult result)
        {
            var permission = canEdit ? LorvinoCollaboratorRole.MakeEditor : LorvinoCollaboratorRole.MakeViewer;
            var isContact = this.IsContact(collaborator.Email);
            this.shareLoggingHelper.LogChangeRole(this.LorvinoDescriptor, collaborator.Email, permission, isContact, collaborator.IsLorvinoUser, collaborator.Id, result.IsSucceeded());
        }

        /// <summary>
        /// Checks, if the given email is in the LorvinoContactList.
        /// </summary>
        /// <param name="email">The email which has to be inspected.</param>
        /// <returns>Bool value that determines if the given email is available in the contact list.</returns>
        private bool IsContact(string email)
        {
            return this.GetLorvinoContact(email) != null;
        }

        /// <summary>
        /// Actualizes the given lorvinoCollaboratorItems object, having the given SharingInformation, by
        /// selecting and transmiting the specific informations of the collaborators saved in the DataContract.
        /// </summary>
        /// <param name="sharingInfo">Sharing informations of a Prezei.</param>
        /// <returns>Returns if the operation succeeded or not.</returns>
        private bool LoadCollaborators(SharingInformation sharingInfo)
        {
            var editors = sharingInfo.Editors.Select(
                p => p.ToLorvinoCollaboratorItem(this));

            var viewers = sharingInfo.Viewers.Select(
                p => p.ToLorvinoCollaboratorItem(this));
            
            // Editors come first, so a user listed as both editor and viewer keeps the editor
            // entry when duplicates by Id are dropped.
            var collaborators = editors.Concat(viewers).GroupBy(p => p.Id).Select(p => p.First()).ToList();

            // validate that the current user is still a collaborator of this Lorvino
            var currentUserCollaborator = collaborators.FirstOrDefault(p => p.Id == this.CurrentUserId);

            // If the current user is no longer in the sharing lists, nothing is shown and the
            // removal message appears instead.
            if (currentUserCollaborator == null)
            {
                this.CurrentUserHasBeenRemovedFromTheLorvinoErrorMessageVisible = true;
                return false;
            }

            // Display order is: current user first, then the owner when it is someone else, then
            // everyone else in service order.
            this.AddCurrentUserToCollaborators(currentUserCollaborator, collaborators);

            if (!sharingInfo.IsOwner)
            {
                this.AddOwnerToCollaborators(collaborators);
            }
            
            this.AddOthersToCollaborators(collaborators);

            this.NumberOfCollaborators = this.CollaboratorItems.Count;
            // True only when exactly one person edits or owns, meaning no co-editor has been added
            // yet, so the next co-edit invite counts as the first.
            this.reloadEditorWithCoeditIfFirstCollaboratorAdded =
                this.CollaboratorItems.Where(t => t.ContributionType == ContributionType.Editor || t.IsOwner).Select(t => t.Id).Count() == 1;
            this.IsCollaboratorListDownloaded = true;
            
            return true;
        }

        /// <summary>
        /// Adds the given currentUserCollaborator to the CollaboratorList, and removes it from the given list.
        /// </summary>
        /// <param name="currentUserCollaborator">The current user.</param>
        /// <param name="collaborators">The actual collaborators list.</param>
        private void AddCurrentUserToCollaborators(LorvinoCollaboratorItem currentUserCollaborator, ICollection<LorvinoCollaboratorItem> collaborators)
        {
            this.CollaboratorItems.Add(currentUserCollaborator);
            collaborators.Remove(currentUserCollaborator);
        }

        /// <summary>
        /// Adds all remaining collaborators of the given list to the CollaboratorList.
        /// </summary>
        /// <param name="collaborators">The remaining collaborators.</param>
        private void AddOthersToCollaborators(IEnumerable<LorvinoCollaboratorItem> collaborators)
        {
            foreach (var collaborator in collaborators)
            {
                this.CollaboratorItems.Add(collaborator);
            }
        }

        private void AddOwnerToCollaborators(ICollection<LorvinoCollaboratorItem> collaborators)
        {
            // Assumes an owner entry is present whenever the current user is not the owner; if
            // none is found, null is added to the list.
            var owner = collaborators.FirstOrDefault(p => p.IsOwner);
            this.CollaboratorItems.Add(owner);
            collaborators.Remove(owner);
        }
    }
}
