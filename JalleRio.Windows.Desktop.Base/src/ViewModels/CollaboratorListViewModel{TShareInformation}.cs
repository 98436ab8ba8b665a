/*
 * Shows and edits the collaborator list of one shared item, and subclasses supply the
 * share-specific server calls through the abstract members. InitializeCollaboratorList must run
 * first. It stores the LorvinoDescriptor and, for a dialog inside the editor, the editor id, then
 * loads the list from the server and, only if that succeeds, the contacts used for autocompletion.
 * Removal asks the user to confirm when removing themselves, calls the subclass's service method,
 * and then updates the list and count or shows a failure flag. Each failure flag is set through
 * AssignProperty and cleared by ShowMessageUntilUserInputOrTimeSpan on the next user input or
 * after a timeout. LocalizableViewModelHelper refreshes a view model's I18nString properties
 * whenever the culture changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.Share;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Desktop.ViewModels
{
    /// <summary>
    /// Collaborator List with adding to Lorvino, removing from Lorvino, updating role and initialize fail notifications
    /// Subclasses contain Share-specific functions (calling the ShareService with the proper parameters)
    /// </summary>
    public abstract class CollaboratorListViewModel<TShareInformation> : ScreenBase, ICollaboratorListViewModel<TShareInformation>, ISuggestionProvider
    {
        #region Static fields
        /// <summary>
        /// Default number of seconds a status message stays visible in
        /// ShowMessageUntilUserInputOrTimeSpan.
        /// </summary>
        public const int MessageVisibileSeconds = 5;
        #endregion

        #region Private fields
        /// <summary>
        /// Starts empty, so GetSuggestions returns no matches before the contacts are loaded.
        /// InitializeContactsForAutoCompletion replaces it with a new list rather than editing it.
        /// </summary>
        private List<LorvinoContact> lorvinoContacts;
        /// <summary>
        /// Set only when InitializeCollaboratorList is called with showInEditor; otherwise it stays
        /// null and the self-removal confirmation opens over the main window.
        /// </summary>
        private Lid editorId;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly IChildWindowStatusMonitor childWindowStatusMonitor;
        private readonly ILorvinoContactListStore lorvinoContactListStore;
        private readonly IDialogDisplayer dialogDisplayer;

        private readonly I18n i18n;
        private string userToAdd;
        private ContributionType selectedContributorType;

        /// <summary>
        /// Protected user-input streams that subclasses can fire. A message shown with one of them
        /// as its input stream hides when that stream next emits.
        /// </summary>
        protected readonly Subject<Unit> addContributorStream;
        protected readonly Subject<Unit> removeCollaboratorFromLorvinoStream;

        private bool collaboratorAlreadyAddedErrorMessageVisible;
        private bool emailSentToLorvinoUserMessageVisible;
        private bool inviteSentToNotLorvinoUserMessageVisible;
        private bool inviteCollaboratorFailedMessageVisible;
        private bool removeCollaboratorFailedErrorMessageVisible;
        private bool changeCollaboratorPermissionsFailedErrorMessageVisible;
        private bool initializingShareDialogFailedErrorMessageVisible;
        private bool currentUserHasBeenRemovedFromTheLorvinoErrorMessageVisible;
        private bool emailIsNotValidErrorMessageVisible;
        private bool canInviteForView;
        private bool canInviteForComment;
        private bool canInviteForEdit;
        private bool canRemoveCollaborators;
        private bool isOwner;
        private bool isAddEnabled;
        private bool isCollaboratorListDownloaded;
        /// <summary>
        /// Created in the constructor and released by Dispose.
        /// </summary>
        private readonly List<IDisposable> subscriptions;
        /// <summary>
        /// Kept apart from CollaboratorItems.Count. A successful removal lowers it by one;
        /// otherwise the subclass sets it.
        /// </summary>
        private int numberOfCollaborators;
        #endregion

        #region Protected fields
        /// <summary>
        /// The same default visibility period, given as a TimeSpan.
        /// </summary>
        protected static readonly TimeSpan MessageVisibileTimeSpan = TimeSpan.FromSeconds(MessageVisibileSeconds);
        protected const int InviteFailedVisibleSeconds = 20;
        protected const int EmailTruncateSize = 35;
        #endregion

        protected CollaboratorListViewModel(
            IConnectionHealthChecker connectionHealthChecker,
            IChildWindowStatusMonitor childWindowStatusMonitor,
            ILorvinoContactListStore lorvinoContactListStore,
            IDialogDisplayer dialogDisplayer,
            I18n i18n)
        {
            this.connectionHealthChecker = connectionHealthChecker;
            this.childWindowStatusMonitor = childWindowStatusMonitor;
            this.lorvinoContactListStore = lorvinoContactListStore;
            this.dialogDisplayer = dialogDisplayer;

            this.i18n = i18n;

            CollaboratorItems = new ObservableCollection<LorvinoCollaboratorItem>();
            // AllowedContributorTypes and DefaultContributorType are abstract and are read here,
            // inside the base constructor. This runs before the subclass constructor body, so the
            // overrides must not depend on fields that body sets.
            ContributionTypes = new ReadOnlyObservableCollection<ContributionType>(new BindableCollection<ContributionType>(AllowedContributorTypes));
            SelectedContributorType = DefaultContributorType;

            // Both streams must exist before any removal runs, because
            // RemoveCollaboratorFromLorvino fires removeCollaboratorFromLorvinoStream first.
            addContributorStream = new Subject<Unit>();
            removeCollaboratorFromLorvinoStream = new Subject<Unit>();

            // These subscriptions are released by Dispose. The two child-window handlers read
            // LorvinoDescriptor, so a window event that arrives before InitializeCollaboratorList
            // has set it is ignored.
            subscriptions = new List<IDisposable>
            {
                connectionHealthChecker.StatusChanged
                    .NotifyPropertyChanges(this, () => IsOffline),
                childWindowStatusMonitor.ChildWindowOpened.Subscribe(HandleEditorOpenStateChange),
                childWindowStatusMonitor.ChildWindowClosed.Subscribe(HandleEditorOpenStateChange),
            };

            lorvinoContacts = new List<LorvinoContact>();
        }

        #region Event handlers
        /// <summary>
        /// Emits once after each successful removal of the current user, so listeners can react to
        /// losing access.
        /// </summary>
        public IObservable<Unit> CurrentUserRemovedFromLorvino => currentUserRemovedFromLorvino;

        private readonly Subject<Unit> currentUserRemovedFromLorvino = new Subject<Unit>();
        #endregion

        #region Contract for concrete classes to implement
        /// <summary>
        /// The subclass decides which roles appear in ContributionTypes and which role is selected
        /// at start.
        /// </summary>
        public abstract ContributionType[] AllowedContributorTypes { get; }
        public abstract ContributionType DefaultContributorType { get; }

        public abstract bool CanRemoveOwnUser { get; }
        public abstract bool CanModifyOwnUser { get; }
        public abstract bool CanRemoveOwnUserWhileEditorIsOpen { get; }

        public abstract I18nString CollaboratorHasNoPermissionMessage { get; }

        public abstract Task InviteCollaborator();
        public abstract Task ChangeCollaboratorPermissions(LorvinoCollaboratorItem collaborator, ContributionType contributionType);
        /// <summary>
        /// Synchronous. Its true or false result decides whether InitializeCollaboratorList goes on
        /// to load the contacts.
        /// </summary>
        public abstract bool InitializeCollaboratorListFromServer(TShareInformation shareInformation);
        /// <summary>
        /// Must return true only when the server removed the collaborator, because only then is the
        /// item taken out of CollaboratorItems.
        /// </summary>
        public abstract Task<bool> RemoveCollaboratorServiceCallAsync(LorvinoCollaboratorItem collaborator);
        #endregion

        #region ICollaboratorListViewModel Members
        public LorvinoDescriptor LorvinoDescriptor { get; set; }
        /// <summary>
        /// List of collaborators, including the owner.
        /// </summary>
        public ObservableCollection<LorvinoCollaboratorItem> CollaboratorItems { get; set; }
        /// <summary>
        /// Email address of the user to invite as a collaborator to the Lorvino.
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// Authorization levels of Lorvino collaborators.
        /// </summary>
        public ReadOnlyObservableCollection<ContributionType> ContributionTypes { get; set; }
        /// <summary>
        /// Determines if the user can invite collaborators or not.
        /// 
        /// Used for enabling/disabling and closing the "Invite Collaborator" dialog.
        /// </summary>
        public bool IsInviteCollaboratorVisible => IsOwner || CanInviteForView || CanInviteForEdit || CanInviteForComment;
        /// <summary>
        /// Determines if the user can invite collaborators to multiple roles. If false, then the 'Selected role' will be the contributors role.
        /// </summary>
        public bool IsCapableOfInvitingToMultipleRole => CanInviteForView && (CanInviteForEdit || CanInviteForComment) || (CanInviteForEdit && CanInviteForComment);
        /// <summary>
        /// Determines if the user can invite collaborators with permission to view,
        /// and to select the authorization level in the "Invite Collaborator" dialog.
        /// </summary>
        public bool CanInviteForView
        {
            get { return canInviteForView; }
            set
            {
                // Equal values return early, so no change notification is raised. The same guard
                // appears in every setter of this class.
                if (value == canInviteForView)
                {
                    return;
                }

                canInviteForView = value;
                NotifyOfPropertyChange();
                // The two derived properties have no setters of their own, so they are refreshed
                // here whenever an input they read changes.
                NotifyOfPropertyChange(() => IsInviteCollaboratorVisible);
                NotifyOfPropertyChange(() => IsCapableOfInvitingToMultipleRole);
            }
        }

        /// <summary>
        /// Determines if the user can invite collaborators with permission to comment,
        /// and to select the authorization level in the "Invite Collaborator" dialog.
        /// </summary>
        public bool CanInviteForComment
        {
            get { return canInviteForComment; }
            set
            {
                if (value == canInviteForComment)
                {
                    return;
                }

                canInviteForComment = value;
                NotifyOfPropertyChange();
                NotifyOfPropertyChange(() => IsInviteCollaboratorVisible);
                NotifyOfPropertyChange(() => IsCapableOfInvitingToMultipleRole);
            }
        }

        /// <summary>
        /// Determines if the dialog should indicate with a warning that we couldn't invite the given collaborator
        /// </summary>
        public bool IsCollaboratorErrorVisible => InviteCollaboratorFailedMessageVisible;

        /// <summary>
        /// Determines if the user can invite collaborators with permission to edit,
        /// and to select the authorization level in the "Invite Collaborator" dialog.
        /// </summary>
        public bool CanInviteForEdit
        {
            get { return canInviteForEdit; }
            set
            {
                if (value == canInviteForEdit)
                {
                    return;
                }

                canInviteForEdit = value;
                NotifyOfPropertyChange();
                NotifyOfPropertyChange(() => IsInviteCollaboratorVisible);
                NotifyOfPropertyChange(() => IsCapableOfInvitingToMultipleRole);
            }
        }
        /// <summary>
        /// Determines if the user can remove collaborators
        /// </summary>
        public bool CanRemoveCollaborators
        {
            get { return canRemoveCollaborators; }
            set
            {
                if (value == canRemoveCollaborators)
                {
                    return;
                }

                canRemoveCollaborators = value;
                NotifyOfPropertyChange();
            }
        }
        /// <summary>
        /// Authorization levels of Lorvino collaborators.
        /// </summary>
        public ContributionType SelectedContributorType
        {
            get { return selectedContributorType; }
            set
            {
                if (value == selectedContributorType)
                {
                    return;
                }

                selectedContributorType = value;
                NotifyOfPropertyChange();
            }
        }
        /// <summary>
        /// Message to display for a Lorvino user that is already a collaborator in the "Invite Collaborator" dialog.
        /// </summary>
        public bool CollaboratorAlreadyAddedErrorMessageVisible
        {
            get { return collaboratorAlreadyAddedErrorMessageVisible; }
            set
            {
                if (value == collaboratorAlreadyAddedErrorMessageVisible)
                {
                    return;
                }

                collaboratorAlreadyAddedErrorMessageVisible = value;
                NotifyOfPropertyChange();
            }
        }
        /// <summary>
        /// Message to display for a Lorvino user after successfully
        /// adding them as a collaborator in the "Invite Collaborator" dialog.
        /// </summary>
        public bool EmailSentToLorvinoUserMessageVisible
        {
            get { return emailSentToLorvinoUserMessageVisible; }
            set
            {
                if (value == emailSentToLorvinoUserMessageVisible)
                {
                    return;
                }

                emailSentToLorvinoUserMessageVisible = value;
                NotifyOfPropertyChange();
            }
        }
        /// <summary>
        /// Message to display for a user who is not a Lorvino user
        /// (only accessible for Lorvino users) 
        /// after successfully adding them as a collaborator in the "Invite Collaborator" dialog.
        /// </summary>
        public bool InviteSentToNotLorvinoUserMessageVisible
        {
            get { return inviteSentToNotLorvinoUserMessageVisible; }
            set
            {
                if (value == inviteSentToNotLorvinoUserMessageVisible)
                {
                    return;
                }

                inviteSentToNotLorvinoUserMessageVisible = value;
                NotifyOfPropertyChange();
            }
        }
        /// <summary>
        /// Message to display when the Invite call fails (ie. server is down)
        /// </summary>
        public bool InviteCollaboratorFailedMessageVisible
        {
            get { return inviteCollaboratorFailedMessageVisible; }
            set
            {
                if (value == inviteCollaboratorFailedMessageVisible)
                {
                    return;
                }

                inviteCollaboratorFailedMessageVisible = value;
                NotifyOfPropertyChange();
                // IsCollaboratorErrorVisible mirrors this flag, so it is refreshed with it.
                NotifyOfPropertyChange(() => IsCollaboratorErrorVisible);
            }
        }

        public bool RemoveCollaboratorFailedErrorMessageVisible
        {
            get { return removeCollaboratorFailedErrorMessageVisible; }
            set
            {
                if (value == removeCollaboratorFailedErrorMessageVisible)
                {
                    return;
                }

                removeCollaboratorFailedErrorMessageVisible = value;
                NotifyOfPropertyChange();
            }
        }

        public bool ChangeCollaboratorPermissionsFailedErrorMessageVisible
        {
            get { return changeCollaboratorPermissionsFailedErrorMessageVisible; }
            set
            {
                if (value == changeCollaboratorPermissionsFailedErrorMessageVisible)
                {
                    return;
                }

                changeCollaboratorPermissionsFailedErrorMessageVisible = value;
                NotifyOfPropertyChange();
            }
        }

        public bool InitializingShareDialogFailedErrorMessageVisible
        {
            get { return initializingShareDialogFailedErrorMessageVisible; }
            set
            {
                if (value == initializingShareDialogFailedErrorMessageVisible)
                {
                    return;
                }

                initializingShareDialogFailedErrorMessageVisible = value;
                NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Should be set when a CurrentUser's remove has failed from the Owner WS
        /// as nobody can remove himself if the Editor is open.
        /// </summary>
        public bool CurrentUserHasBeenRemovedFromTheLorvinoErrorMessageVisible
        {
            get { return currentUserHasBeenRemovedFromTheLorvinoErrorMessageVisible; }
            set
            {
                if (value == currentUserHasBeenRemovedFromTheLorvinoErrorMessageVisible)
                {
                    return;
                }

                currentUserHasBeenRemovedFromTheLorvinoErrorMessageVisible = value;
                NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Message to display when the entered email address is not valid
        /// </summary>
        public bool EmailIsNotValidErrorMessageVisible
        {
            get { return emailIsNotValidErrorMessageVisible; }
            set
            {
                if (value == emailIsNotValidErrorMessageVisible)
                {
                    return;
                }

                emailIsNotValidErrorMessageVisible = value;
                NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Has no notification of its own; it is re-raised only by AssignProperty. Changing one of
        /// these flags through its setter directly leaves bindings to this property stale.
        /// </summary>
        public bool IsNetworkErrorVisible => CollaboratorAlreadyAddedErrorMessageVisible
                                             || RemoveCollaboratorFailedErrorMessageVisible
                                             || ChangeCollaboratorPermissionsFailedErrorMessageVisible
                                             || InitializingShareDialogFailedErrorMessageVisible;

        /// <summary>
        /// Raised again by the NotifyPropertyChanges subscription on
        /// connectionHealthChecker.StatusChanged set up in the constructor.
        /// </summary>
        public bool IsOffline => !connectionHealthChecker.IsOnline;

        /// <summary>
        /// If the current user is the owner
        /// </summary>
        public bool IsOwner
        {
            get { return isOwner; }
            set
            {
                if (value == isOwner)
                {
                    return;
                }

                isOwner = value;
                NotifyOfPropertyChange();
                NotifyOfPropertyChange(() => IsInviteCollaboratorVisible);
            }
        }

        public bool IsCollaboratorListDownloaded
        {
            get { return isCollaboratorListDownloaded; }
            set
            {
                if (value == isCollaboratorListDownloaded)
                {
                    return;
                }

                isCollaboratorListDownloaded = value;
                NotifyOfPropertyChange();
            }
        }
        #endregion

        #region Additional properties
        public bool IsUserToAddAlreadyCollaborator => CollaboratorItems.Any(p => string.Equals(p.Email, userToAdd, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Email address or username that the user typed into the invitation dialog
        /// </summary>
        public string UserToAdd
        {
            get { return userToAdd; }
            set
            {
                if (value == userToAdd)
                {
                    return;
                }

                userToAdd = value;
                // Assigns the field first, because both IsValidEmail and
                // IsUserToAddAlreadyCollaborator read the new userToAdd. For example, a valid
                // address that is already in the list leaves Add disabled.
                IsAddEnabled = IsValidEmail(userToAdd) && !IsUserToAddAlreadyCollaborator;

                NotifyOfPropertyChange(() => IsUserToAddAlreadyCollaborator);
                NotifyOfPropertyChange();
            }
        }

        public bool IsAddEnabled
        {
            get { return isAddEnabled; }
            set
            {
                if (value == isAddEnabled)
                {
                    return;
                }

                isAddEnabled = value;
                NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Reads LorvinoDescriptor.Lid, so it needs InitializeCollaboratorList to have set the
        /// descriptor first.
        /// </summary>
        public bool IsEditorOpen => childWindowStatusMonitor.IsEditorOpened(LorvinoDescriptor.Lid);

        public int NumberOfCollaborators
        {
            get { return numberOfCollaborators; }
            set
            {
                if (value == numberOfCollaborators)
                {
                    return;
                }

                numberOfCollaborators = value;
                NotifyOfPropertyChange();
            }
        }

        public IEnumerable<LorvinoContact> LorvinoContacts => lorvinoContacts;
        #endregion

        #region Common methods
        public virtual bool IsValidEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                return false;
            }

            return Regex.IsMatch(email,
                @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
        }

        /// <summary>
        /// Returns the first contact whose email matches without regard to case, or null when none
        /// matches.
        /// </summary>
        protected LorvinoContact GetLorvinoContact(string email)
            => LorvinoContacts.FirstOrDefault(p => string.Equals(email, p.Email, StringComparison.OrdinalIgnoreCase));
        #endregion

        #region ICollaboratorListViewModel Methods

        /// <summary>
        /// Warning and question if we are removing the users from themselves
        /// If there's an Editor window for the LorvinoDescriptor, it will be used to host the MessageBox, otherwise it will be displayed on the ShareDialog.Owner
        /// </summary>
        public virtual async Task<bool> ConfirmRemoveCurrentUser(string title, Lid editorId)
        {
            // The editor window hosts the question only when the dialog was opened from the
            // editor. Otherwise the main window hosts it, and a different message is used.
            var windowId = editorId != null ? WindowId.CreateLorvinoWindowId(editorId) : WindowId.MainWindow;
            var message = editorId != null ? i18n.RemoveCurrentUserCollaboratorsInEditor : i18n.RemoveCurrentUserCollaborators;

            var answer = await dialogDisplayer
                .ShowMessageBoxAsync(message, i18n.ShareDialogRemoveFromLorvino)
                .WithParent(windowId)
                .WithWarningImage()
                .WithCancelButton(i18n)
                .WithDefaultButton(i18n.RemoveButton);

            // True only when the Remove button was chosen; Cancel or closing the box gives false.
            return answer.IsDefaultSelected;
        }

        public virtual async Task<RemoveCollaboratorResult> RemoveCollaboratorFromLorvino(LorvinoCollaboratorItem collaborator)
        {
            // Fired before anything else, so a failure message from an earlier removal that is
            // still visible hides as this attempt starts.
            removeCollaboratorFromLorvinoStream.OnNext(Unit.Default);
            var isCurrentUser = collaborator.IsCurrentUser;

            // Only the current user is asked to confirm. Cancelling returns before IsInProgress is
            // set, so the item is never marked busy.
            if (isCurrentUser
                && !await ConfirmRemoveCurrentUser(LorvinoDescriptor.Title, editorId))
            {
                return RemoveCollaboratorResult.Cancelled;
            }

            collaborator.IsInProgress = true;

            var isSucceeded = await RemoveCollaboratorServiceCallAsync(collaborator);

            if (isSucceeded)
            {
                // Finds the item again by an exact, case-sensitive email match and removes that
                // item. If nothing matches, FirstOrDefault gives null and the collection is left
                // unchanged.
                CollaboratorItems.Remove(
                    CollaboratorItems.FirstOrDefault(t => t.Email == collaborator.Email));
                --NumberOfCollaborators;
                if (isCurrentUser)
                    currentUserRemovedFromLorvino.OnNext(Unit.Default);
            }
            else
            {
                // The failure flag stays visible until the next removal attempt fires the stream,
                // or until the default timeout passes.
                ShowMessageUntilUserInputOrTimeSpan(
                    removeCollaboratorFromLorvinoStream,
                    () => RemoveCollaboratorFailedErrorMessageVisible);
            }

            // Reset on both the success and failure paths, so the item's progress indicator always
            // stops.
            collaborator.IsInProgress = false;
            return isSucceeded ? RemoveCollaboratorResult.Success : RemoveCollaboratorResult.Failure;
        }

        public virtual async Task<bool> InitializeCollaboratorList(LorvinoDescriptor lorvinoDescriptor, bool showInEditor, TShareInformation shareInformation)
        {
            // Set before the server call, so the child-window handlers and IsEditorOpen can use it
            // from this point on.
            LorvinoDescriptor = lorvinoDescriptor;
            
            if (showInEditor)
            {
                editorId = lorvinoDescriptor.Lid;
            }

            // When the server call fails, the contacts are not loaded and the caller receives
            // false.
            var isSucceeded = InitializeCollaboratorListFromServer(shareInformation);

            if (isSucceeded)
                await InitializeContactsForAutoCompletion();

            return isSucceeded;
        }
        #endregion

        #region ISuggestionProvider Methods
        /// <summary>
        /// Replaces the contact list with the store's result. When the store has no list, an empty
        /// list comes back.
        /// </summary>
        public async Task InitializeContactsForAutoCompletion() => 
            lorvinoContacts = await lorvinoContactListStore.Refresh();

        public IEnumerable GetSuggestions(string filter)
        {
            // An empty or null filter returns null rather than an empty sequence.
            if (string.IsNullOrEmpty(filter))
            {
                return null;
            }

            // Matches contacts whose name or email contains the filter, ignoring case. For
            // example, "ann" matches a contact named "Joanna". Null names or emails are skipped
            // rather than compared.
            var contacts = lorvinoContacts.
                Where(x => (x.Name != null && x.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0) ||
                           (x.Email != null && x.Email.IndexOf(filter, StringComparison.OrdinalIgnoreCase) > -1)
                );

            // Apply runs the deferred query once and writes the filter into HighlightText on each
            // matching contact. These are the shared contact objects, so the last filter used
            // stays on them.
            contacts.Apply(x =>
                {
                    x.HighlightText = filter;
                });

            // Returns the deferred query itself, so each enumeration filters the current list
            // again.
            return contacts;
        }
        #endregion

        #region IDisposable members
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The managed subscriptions are released only on the Dispose(true) path.
            if (!disposing)
                return;

            // Clearing after release means a second Dispose finds an empty list.
            subscriptions?.DisposeAll();
            subscriptions?.Clear();
        }
        #endregion

        /// <summary>
        /// Wait for a user input or a timeout, the latter of which will hide the message passed as an argument.
        /// </summary>
        public void ShowMessageUntilUserInputOrTimeSpan(IObservable<Unit> userInputStream, Expression<Func<bool>> propertyToSet, int visibleSeconds = MessageVisibileSeconds)
        {
            // The flag is shown first. The subscription then hides it either when the stream's
            // first item completes Take(1) or when Timeout raises an error. Both handlers set the
            // same value, false.
            AssignProperty(propertyToSet, true);

            userInputStream
                .Take(1)
                .Timeout(TimeSpan.FromSeconds(visibleSeconds))
                .Subscribe(_ => { }, _ => AssignProperty(propertyToSet, false), () => AssignProperty(propertyToSet, false));
        }

        /// <summary>
        /// Assign property, then notify of visibility changes
        /// </summary>
        public void AssignProperty<T>(Expression<Func<T>> propertyToSet, T value)
        {
            // Turns the property expression, for example () =>
            // RemoveCollaboratorFailedErrorMessageVisible, into an assignment of the given value.
            // The body must be a settable property, so the normal setter and its notification run.
            var lambda = Expression.Lambda<Action>(Expression.Assign(propertyToSet.Body, Expression.Constant(value, typeof(T))));
            lambda.Compile()();
            // Raised here because IsNetworkErrorVisible combines several flags and none of their
            // setters notify it.
            NotifyOfPropertyChange(() => IsNetworkErrorVisible);
        }

        private I18nString invitationFailedErrorMessage;
        public I18nString InvitationFailedErrorMessage
        {
            get { return invitationFailedErrorMessage; }
            protected set
            {
                if (invitationFailedErrorMessage == value)
                {
                    return;
                }

                invitationFailedErrorMessage = value;
                NotifyOfPropertyChange();
            }
        }

        protected LorvinoSharePermissions GetLorvinoSharePermissions(bool canEdit)
        {
            // Maps only to Edit or View; no Comment level comes from this flag.
            return canEdit ? LorvinoSharePermissions.Edit : LorvinoSharePermissions.View;
        }

        private void HandleEditorOpenStateChange(WindowId windowId)
        {
            // Acts only on the window that belongs to this item's editor. Events that arrive
            // before LorvinoDescriptor is set are ignored.
            if (LorvinoDescriptor != null && WindowId.CreateLorvinoWindowId(LorvinoDescriptor.Lid) == windowId)
            {
                NotifyOfPropertyChange(() => IsEditorOpen);
            }
        }

        public void ChangeUserRole(ContributionType role)
        {
            // Goes through the setter, so the usual change guard and notification apply. The role
            // is not checked against AllowedContributorTypes.
            SelectedContributorType = role;
        }
    }

    /// <summary>
    /// Marker class to initialize any I18, I18NHtmlString, I18NCollectionString types
    /// used within the ViewModel when the <see cref="ILocalizationManager.CultureChanged"/>
    /// </summary>
    public class LocalizableViewModelHelper : ILocalizableViewModelHelper, IDisposable
    {
        private readonly ILocalizationManager localizationManager;
        /// <summary>
        /// Holds one culture subscription for each Initialize call that found I18nString
        /// properties. All of them are disposed together with this helper.
        /// </summary>
        private CompositeDisposable localizationSubscriptions;

        public LocalizableViewModelHelper(ILocalizationManager localizationManager)
        {
            this.localizationManager = localizationManager;
            localizationSubscriptions = new CompositeDisposable();
        }

        public void Initialize<T>(T viewModel)
            where T : INotifyPropertyChanged
        {
            // Collects the public readable properties whose type is I18nString or derives from it.
            var i18nProperties = viewModel.GetType().GetProperties().Where(x => x.CanRead && typeof(I18nString).IsAssignableFrom(x.PropertyType)).ToList();

            // With no such properties, no subscription is made.
            if (i18nProperties.Count <= 0)
                return;

            // Reads each property's current value when the culture changes, so instances replaced
            // after Initialize still get updated. Null values are skipped. The subscription keeps
            // the view model referenced until this helper is disposed.
            localizationSubscriptions.Add(localizationManager.CultureChanged
                .Subscribe(cultureInfo =>
                    i18nProperties.Apply(x => (x.GetValue(viewModel) as I18nString)?.Update(cultureInfo))));
        }

        public void Dispose()
        {
            localizationSubscriptions.Dispose();
        }
    }
}
