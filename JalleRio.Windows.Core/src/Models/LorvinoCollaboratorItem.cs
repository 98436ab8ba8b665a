/*
 * Represents one collaborator row in a share list as a bindable view model. Each setter stores its
 * field only when the value changes, then raises change notices for itself and for the computed
 * flags that read it. The permission flags combine this item's owner, current-user and
 * Lorvino-user state with rights read on every access from the owning collaborator list view
 * model, so that view model must be non-null. Remove and ChangePermission do no work on the item;
 * they pass it to the list view model. The three constructors cover a freshly typed address, a
 * collaborator taken from a share record, and a user who is already added.
 */
using System;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Common.Services.Models.Share;

namespace JalleRio.Windows.Core.Models
{
    public class LorvinoCollaboratorItem : ViewModels.ViewModelBase
    {
        private bool isInProgress;

        private Uri avatar;

        private bool isOwner;

        private ContributionType contributionType;

        private UserId id;

        private string email;

        private string name;

        private bool isLorvinoUser;

        private bool isCurrentUser;

        private I18nString errorMessage;

        /// <summary>
        /// Supplies every right the permission flags read and carries out removal and permission
        /// changes; it is fixed at construction.
        /// </summary>
        public ICollaboratorListViewModel CollaboratorListViewModel { get; }

        /// <summary>
        /// Used for an address that was just typed in. The entry starts in progress, is not yet a
        /// Lorvino user, and has UserId.Invalid until it is resolved.
        /// </summary>
        public LorvinoCollaboratorItem(ICollaboratorListViewModel collaboratorListViewModel,
                                     string email,
                                     ContributionType contributionType)
        {
            CollaboratorListViewModel = collaboratorListViewModel;
            Email = email;
            ContributionType = contributionType;
            IsInProgress = true;
            IsLorvinoUser = false;
            Id = UserId.Invalid;
        }

        /// <summary>
        /// Chains to the address constructor, passing the permission derived from the record's edit
        /// and comment flags, then marks the entry as resolved: not in progress and a Lorvino user.
        /// The id stays UserId.Invalid and the avatar stays null.
        /// </summary>
        public LorvinoCollaboratorItem(ICollaboratorListViewModel collaboratorListViewModel,
                                     PitchLorvinoCollaborator collaborator)
            : this(collaboratorListViewModel, collaborator.Email, ContributionTypeHelper.GetContributionType(collaborator.CanEdit, collaborator.CanComment))
        {
            Id = UserId.Invalid;
            IsOwner = collaborator.IsOwner;
            Avatar = null;
            // A name the record marks invalid is stored as empty, which makes IsNameValid false,
            // so the Name getter falls back to the email.
            Name = collaborator.HasValidName ? collaborator.Name : string.Empty;
            FirstName = collaborator.FirstName;
            LastName = collaborator.LastName;
            IsCurrentUser = collaborator.IsCurrentUser;
            IsInProgress = false;
            IsLorvinoUser = true;
        }

        /* If collaborator is already added */
        public LorvinoCollaboratorItem(ICollaboratorListViewModel collaboratorListViewModel,
                                     string email,
                                     ContributionType contributionType,
                                     UserId id,
                                     bool isOwner,
                                     Uri avatar,
                                     string name,
                                     bool isCurrentUser)
            : this(collaboratorListViewModel, email, contributionType)
        {
            // Replaces the chained constructor's invalid id and in-progress flag with the known
            // values for an added user.
            Id = id;
            IsOwner = isOwner;
            Avatar = avatar;
            Name = name;
            IsCurrentUser = isCurrentUser;
            IsInProgress = false;
            IsLorvinoUser = true;
        }

        /// <summary>
        /// Set only by the constructors; assigning the same text again raises no notice.
        /// </summary>
        public string Email
        {
            get
            {
                return this.email;
            }

            private set
            {
                if (value == this.email) return;
                this.email = value;
                NotifyOfPropertyChange("Email");
            }
        }

        public UserId Id
        {
            get
            {
                return this.id;
            }

            set
            {
                if (value == this.id) return;
                this.id = value;
                NotifyOfPropertyChange("Id");
            }
        }

        public ContributionType ContributionType 
        {
            get
            {
                return this.contributionType;
            }

            set
            {
                if (value == this.contributionType) return;
                this.contributionType = value;
                NotifyOfPropertyChange("ContributionType");
            }
        }

        public virtual bool IsOwner
        {
            get
            {
                return this.isOwner;
            }

            set
            {
                if (value == this.isOwner) return;
                this.isOwner = value;
                NotifyOfPropertyChange("IsOwner");
                // IsRemoveCollaboratorVisible and CanChangeCollaborationType both read IsOwner, so
                // bindings must re-read them when it changes.
                NotifyOfPropertyChange(() => this.IsRemoveCollaboratorVisible);
                NotifyOfPropertyChange(() => this.CanChangeCollaborationType);
            }
        }

        public bool IsCurrentUser
        {
            get
            {
                return this.isCurrentUser;
            }

            set
            {
                if (value == this.isCurrentUser) return;
                this.isCurrentUser = value;
                NotifyOfPropertyChange("IsCurrentUser");
                // Each of the six flags notified here reads IsCurrentUser, either directly or
                // through IsAnyActionEnabled or IsRemoveCollaboratorVisible.
                NotifyOfPropertyChange(() => this.IsAnyActionEnabled);
                NotifyOfPropertyChange(() => this.IsRemoveCollaboratorVisible);
                NotifyOfPropertyChange(() => this.CanSetPresenter);
                NotifyOfPropertyChange(() => this.CanSetEditor);
                NotifyOfPropertyChange(() => this.CanSetCommenter);
                NotifyOfPropertyChange(() => this.CanChangeCollaborationType);
            }
        }

        public Uri Avatar
        {
            get
            {
                return this.avatar;
            }
            set
            {
                // object.Equals compares the Uri values and accepts null on either side, so
                // assigning null to an already null avatar raises nothing.
                if (object.Equals(value, this.avatar)) return;
                this.avatar = value;
                NotifyOfPropertyChange("Avatar");
                NotifyOfPropertyChange(() => this.HasAvatar);
            }

        }

        public bool IsInProgress
        {
            get
            {
                return this.isInProgress;
            }
            set
            {
                if (value == this.isInProgress) return;
                this.isInProgress = value;
                NotifyOfPropertyChange("IsInProgress");
            }
        }

        public string Name
        {
            get
            {
                // Falls back to the email while the stored name is null, empty or whitespace. For
                // example, if the name is two spaces, the getter returns Email.
                return IsNameValid ? this.name : this.email;
            }
            set
            {
                // The comparison uses the raw field, not the getter, so setting the name to a
                // value equal to the email fallback still counts as a change when the stored name
                // was blank.
                if (value == this.name) return;
                this.name = value;
                NotifyOfPropertyChange("Name");
                NotifyOfPropertyChange(nameof(IsNameValid));
            }
        }

        /// <summary>
        /// Plain properties: unlike the ones above, they raise no change notice.
        /// </summary>
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public bool HasAvatar => Avatar != null;

        public bool IsNameValid => !string.IsNullOrWhiteSpace(this.name);

        public virtual bool IsLorvinoUser
        {
            get
            {
                return this.isLorvinoUser;
            }

            set
            {
                if (value == this.isLorvinoUser) return;
                this.isLorvinoUser = value;
                NotifyOfPropertyChange("IsLorvinoUser");
                NotifyOfPropertyChange(() => this.IsRemoveCollaboratorVisible);
                NotifyOfPropertyChange(() => this.CanChangeCollaborationType);
            }
        }

        /// <summary>
        /// True whenever ErrorMessage is set; it is re-notified by that setter.
        /// </summary>
        public bool HasCustomErrorMessage => ErrorMessage != null;

        public I18nString ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }

            set
            {
                if (value == this.errorMessage) return;
                this.errorMessage = value;
                NotifyOfPropertyChange("ErrorMessage");
                NotifyOfPropertyChange(() => this.HasCustomErrorMessage);
            }
        }

        /// <summary>
        /// Requires the list to allow view invites. On the current user's own row it also needs
        /// CanModifyOwnUser, and any other row passes. For example, with view invites allowed, the
        /// own row and CanModifyOwnUser false, the result is false. CanSetCommenter and
        /// CanSetEditor follow the same pattern with the comment and edit invite rights.
        /// </summary>
        public bool CanSetPresenter
        {
            get
            {
                if (!this.CollaboratorListViewModel.CanInviteForView)
                {
                    return false;
                }

                if (this.IsCurrentUser)
                {
                    return this.CollaboratorListViewModel.CanModifyOwnUser;
                }

                return true;
            }
        }

        public bool CanSetCommenter
        {
            get
            {
                if (!this.CollaboratorListViewModel.CanInviteForComment)
                {
                    return false;
                }

                if (this.IsCurrentUser)
                {
                    return this.CollaboratorListViewModel.CanModifyOwnUser;
                }

                return true;
            }
        }

        public bool CanSetEditor
        {
            get
            {
                if (!this.CollaboratorListViewModel.CanInviteForEdit)
                {
                    return false;
                }

                if (this.IsCurrentUser)
                {
                    return this.CollaboratorListViewModel.CanModifyOwnUser;
                }

                return true;
            }
        }

        public bool CanChangeCollaborationType
        {
            get
            {
                // If actions are disabled, no change is offered whatever the rights. An example is
                // the current user's row while the editor is open and removing one's own user is
                // not allowed then.
                if (!this.IsAnyActionEnabled)
                {
                    return false;
                }

                // Requires actions to be enabled. Then either a non-owner Lorvino user with both
                // view and edit invites allowed qualifies, or any entry that can be removed.
                return (this.IsLorvinoUser && this.CollaboratorListViewModel.CanInviteForView && this.CollaboratorListViewModel.CanInviteForEdit && !this.IsOwner) || this.IsRemoveCollaboratorVisible;
            }
        }

        /// <summary>
        /// False only when all three hold: the list disallows removing one's own user while the
        /// editor is open, the editor is open, and this row is the current user. For example,
        /// editor open and current user with that right false gives false || !(true &amp;&amp;
        /// true), which is false.
        /// </summary>
        public virtual bool IsAnyActionEnabled
        {
            get
            {
                return this.CollaboratorListViewModel.CanRemoveOwnUserWhileEditorIsOpen || !(this.CollaboratorListViewModel.IsEditorOpen && this.IsCurrentUser);
            }
        }

        public virtual bool IsRemoveCollaboratorVisible
        {
            get
            {
                // Owners and non-Lorvino entries are never removable. Otherwise the current user
                // needs CanRemoveOwnUser, and everyone else needs CanRemoveCollaborators.
                if (this.IsOwner || !this.IsLorvinoUser)
                {
                    return false;
                }

                // For example, a non-owner Lorvino row for another user returns true when
                // CanRemoveCollaborators is true, even if CanRemoveOwnUser is false.
                return (this.CollaboratorListViewModel.CanRemoveOwnUser && this.IsCurrentUser) || (this.CollaboratorListViewModel.CanRemoveCollaborators && !this.IsCurrentUser);
            }
        }

        /// <summary>
        /// Hands this item to the list view model; nothing on the item itself changes here.
        /// </summary>
        public void Remove()
        {
            this.CollaboratorListViewModel.RemoveCollaboratorFromLorvino(this);
        }

        /// <summary>
        /// Does not set ContributionType itself; the list view model receives this item and the
        /// requested type.
        /// </summary>
        public void ChangePermission(ContributionType contributionType)
        {
            this.CollaboratorListViewModel.ChangeCollaboratorPermissions(this, contributionType);
        }

        /// <summary>
        /// Raises a ContributionType notice without changing the value, so bound controls re-read
        /// the stored type.
        /// </summary>
        public void ResetWhenFailedToRemove()
        {
            NotifyOfPropertyChange("ContributionType");
        }

    }
}
