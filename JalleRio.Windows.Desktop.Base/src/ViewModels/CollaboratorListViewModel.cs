/*
 * Backs a share dialog as an abstract base: subclasses supply the allowed roles, the server load,
 * and the invite, remove and permission calls, while this class holds the list, the permission
 * flags and the message flags the view binds to. InitializeCollaboratorList must run first: it
 * sets LorvinoDescriptor, waits for the server load (taking at least two seconds), then fills the
 * contacts that GetSuggestions filters. Messages are shown through
 * ShowMessageUntilUserInputOrTimeSpan, which sets a flag through a compiled expression and clears
 * it on the next value of a subject stream or after a timeout. Removing the current user asks for
 * confirmation and then signals CurrentUserRemovedFromLorvino; Dispose releases the status-monitor
 * subscriptions made in the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.Share;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace JalleRio.Windows.Desktop.ViewModels
{
    public abstract class CollaboratorListViewModel : Screen, ISuggestionProvider, ICollaboratorListViewModel, IDisposable
    {
        /// <summary>
        /// Default number of seconds a message stays visible; also the default visibleSeconds of
        /// ShowMessageUntilUserInputOrTimeSpan.
        /// </summary>
        public const int MessageVisibileSeconds = 5;
        /// <summary>
        /// Longer visibleSeconds value for subclasses to pass: 20 seconds against the default 5.
        /// </summary>
        protected const int InviteFailedVisibleSeconds = 20;

        protected const int EmailTruncateSize = 35;
        /// <summary>
        /// Starts empty and is replaced as a whole by InitializeContactsForAutoCompletion;
        /// GetSuggestions and GetLorvinoContact read whatever list is current.
        /// </summary>
        private List<LorvinoContact> lorvinoContacts;

        /// <summary>
        /// Set only when InitializeCollaboratorList gets showInEditor true; while null,
        /// ConfirmRemoveCurrentUser shows the standalone dialog instead of the in-editor one.
        /// </summary>
        private Lid editorId;
        
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly IEditorStatusMonitor editorStatusMonitor;
        private readonly ILorvinoContactListStore lorvinoContactListStore;
        private readonly IDialogDisplayer dialogDisplayer;

        private string userToAdd;
        private ContributionType selectedContributorType;
        /// <summary>
        /// Subjects passed as the userInputStream of ShowMessageUntilUserInputOrTimeSpan: an OnNext
        /// hides a message shown against that stream before its timeout.
        /// </summary>
        protected readonly Subject<Unit> addContributorStream;
        protected readonly Subject<Unit> removeCollaboratorFromLorvinoStream;

        /// <summary>
        /// Each flag drives one message in the view; they are normally switched on and off through
        /// AssignProperty so that IsNetworkErrorVisible is refreshed too.
        /// </summary>
        private bool collaboratorAlreadyAddedErrorMessageVisible;
        private bool emailSentToLorvinoUserMessageVisible;
        private bool inviteSentToNotLorvinoUserMessageVisible;
        private bool inviteCollaboratorFailedMessageVisible;
        private bool collaboratorHasNoPermissionMessageVisible;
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
        /// Holds the four constructor subscriptions until Dispose releases them.
        /// </summary>
        private readonly List<IDisposable> subscriptions;
        private int numberOfCollaborators;
        private string invitationFailedErrorMessage;

        /// <summary>
        /// Fires once for each successful removal of the current user, after the item has left
        /// CollaboratorItems.
        /// </summary>
        private readonly Subject<Unit> currentUserRemovedFromLorvino;

        protected static readonly TimeSpan MessageVisibileTimeSpan = TimeSpan.FromSeconds(MessageVisibileSeconds);
        /// <summary>
        /// Minimum time InitializeCollaboratorList takes, even when the server answers sooner.
        /// </summary>
        private static readonly TimeSpan WaitingForLoadingTimeSpan = TimeSpan.FromSeconds(2);

        public IObservable<Unit> CurrentUserRemovedFromLorvino => currentUserRemovedFromLorvino;
        public LorvinoDescriptor LorvinoDescriptor { get; set; }

        public ObservableCollection<LorvinoCollaboratorItem> CollaboratorItems { get; set; }

        public string Email { get; set; }
        public ReadOnlyObservableCollection<ContributionType> ContributionTypes { get; set; }

        /// <summary>
        /// Recomputed on demand; the setters of IsOwner and the three CanInvite flags raise its
        /// change notification.
        /// </summary>
        public bool IsInviteCollaboratorVisible => IsOwner || CanInviteForView || CanInviteForEdit || CanInviteForComment;

        /// <summary>
        /// Counts the true invite flags, IsOwner excluded: view and edit true with comment false
        /// gives 1 + 1 + 0 = 2, so true; a single true flag gives false.
        /// </summary>
        public bool IsCapableOfInvitingToMultipleRole
            =>
                Convert.ToInt32(CanInviteForView) + Convert.ToInt32(CanInviteForEdit) +
                Convert.ToInt32(CanInviteForComment) > 1;

        /// <summary>
        /// Like the other flag setters below, ignores unchanged values and then notifies each
        /// computed property that reads this flag.
        /// </summary>
        public bool CanInviteForView
        {
            get { return canInviteForView; }
            set
            {
                if (value == canInviteForView) { return; }

                canInviteForView = value;
                NotifyOfPropertyChange(() => CanInviteForView);
                NotifyOfPropertyChange(nameof(IsInviteCollaboratorVisible));
                NotifyOfPropertyChange(nameof(IsCapableOfInvitingToMultipleRole));
            }
        }

        public bool CanInviteForComment
        {
            get { return canInviteForComment; }
            set
            {
                if (value == canInviteForComment) { return; }

                canInviteForComment = value;
                NotifyOfPropertyChange(() => CanInviteForComment);
                NotifyOfPropertyChange(nameof(IsInviteCollaboratorVisible));
                NotifyOfPropertyChange(nameof(IsCapableOfInvitingToMultipleRole));
            }
        }

        /// <summary>
        /// Refreshed by the setters of its two inputs.
        /// </summary>
        public bool IsCollaboratorErrorVisible
        {
            get
            {
                return CollaboratorHasNoPermissionMessageVisible ||
                    InviteCollaboratorFailedMessageVisible;
            }
        }

        public bool CanInviteForEdit
        {
            get { return canInviteForEdit; }
            set
            {
                if (value == canInviteForEdit) { return; }

                canInviteForEdit = value;
                NotifyOfPropertyChange(() => CanInviteForEdit);
                NotifyOfPropertyChange(nameof(IsInviteCollaboratorVisible));
                NotifyOfPropertyChange(nameof(IsCapableOfInvitingToMultipleRole));
            }
        }

        public bool CanRemoveCollaborators
        {
            get { return canRemoveCollaborators; }
            set
            {
                if (value == canRemoveCollaborators) { return; }

                canRemoveCollaborators = value;
                NotifyOfPropertyChange(() => CanRemoveCollaborators);
            }
        }

        public ContributionType SelectedContributorType
        {
            get { return selectedContributorType; }
            set
            {
                if (value == selectedContributorType) { return; }

                selectedContributorType = value;
                NotifyOfPropertyChange(() => SelectedContributorType);
            }
        }

        public bool CollaboratorAlreadyAddedErrorMessageVisible
        {
            get { return collaboratorAlreadyAddedErrorMessageVisible; }
            set
            {
                if (value == collaboratorAlreadyAddedErrorMessageVisible) { return; }

                collaboratorAlreadyAddedErrorMessageVisible = value;
                NotifyOfPropertyChange(() => CollaboratorAlreadyAddedErrorMessageVisible);
            }
        }

        public bool EmailSentToLorvinoUserMessageVisible
        {
            get { return emailSentToLorvinoUserMessageVisible; }
            set
            {
                if (value == emailSentToLorvinoUserMessageVisible) { return; }

                emailSentToLorvinoUserMessageVisible = value;
                NotifyOfPropertyChange(() => EmailSentToLorvinoUserMessageVisible);
            }
        }

        public bool InviteSentToNotLorvinoUserMessageVisible
        {
            get { return inviteSentToNotLorvinoUserMessageVisible; }
            set
            {
                if (value == inviteSentToNotLorvinoUserMessageVisible) { return; }

                inviteSentToNotLorvinoUserMessageVisible = value;
                NotifyOfPropertyChange(() => InviteSentToNotLorvinoUserMessageVisible);
            }
        }

        public bool InviteCollaboratorFailedMessageVisible
        {
            get { return inviteCollaboratorFailedMessageVisible; }
            set
            {
                if (value == inviteCollaboratorFailedMessageVisible) { return; }

                inviteCollaboratorFailedMessageVisible = value;
                NotifyOfPropertyChange(() => InviteCollaboratorFailedMessageVisible);
                NotifyOfPropertyChange(() => IsCollaboratorErrorVisible);
            }
        }

        public bool CollaboratorHasNoPermissionMessageVisible
        {
            get { return collaboratorHasNoPermissionMessageVisible; }
            set
            {
                if (value == collaboratorHasNoPermissionMessageVisible) { return; }

                collaboratorHasNoPermissionMessageVisible = value;
                NotifyOfPropertyChange(() => CollaboratorHasNoPermissionMessageVisible);
                NotifyOfPropertyChange(() => IsCollaboratorErrorVisible);
            }
        }

        public bool RemoveCollaboratorFailedErrorMessageVisible
        {
            get { return removeCollaboratorFailedErrorMessageVisible; }
            set
            {
                if (value == removeCollaboratorFailedErrorMessageVisible) { return; }

                removeCollaboratorFailedErrorMessageVisible = value;
                NotifyOfPropertyChange(() => RemoveCollaboratorFailedErrorMessageVisible);
            }
        }

        public bool ChangeCollaboratorPermissionsFailedErrorMessageVisible
        {
            get { return changeCollaboratorPermissionsFailedErrorMessageVisible; }
            set
            {
                if (value == changeCollaboratorPermissionsFailedErrorMessageVisible) { return; }

                changeCollaboratorPermissionsFailedErrorMessageVisible = value;
                NotifyOfPropertyChange(() => ChangeCollaboratorPermissionsFailedErrorMessageVisible);
            }
        }

        public bool InitializingShareDialogFailedErrorMessageVisible
        {
            get { return initializingShareDialogFailedErrorMessageVisible; }
            set
            {
                if (value == initializingShareDialogFailedErrorMessageVisible) { return; }

                initializingShareDialogFailedErrorMessageVisible = value;
                NotifyOfPropertyChange(() => InitializingShareDialogFailedErrorMessageVisible);
            }
        }

        public bool CurrentUserHasBeenRemovedFromTheLorvinoErrorMessageVisible
        {
            get { return currentUserHasBeenRemovedFromTheLorvinoErrorMessageVisible; }
            set
            {
                if (value == currentUserHasBeenRemovedFromTheLorvinoErrorMessageVisible) { return; }

                currentUserHasBeenRemovedFromTheLorvinoErrorMessageVisible = value;
                NotifyOfPropertyChange(() => CurrentUserHasBeenRemovedFromTheLorvinoErrorMessageVisible);
            }
        }

        public bool EmailIsNotValidErrorMessageVisible
        {
            get { return emailIsNotValidErrorMessageVisible; }
            set
            {
                if (value == emailIsNotValidErrorMessageVisible) { return; }

                emailIsNotValidErrorMessageVisible = value;
                NotifyOfPropertyChange(() => EmailIsNotValidErrorMessageVisible);
            }
        }

        /// <summary>
        /// Its four inputs do not notify it from their setters; AssignProperty raises its change
        /// after every assignment, so flags set directly through the setters leave it stale in the
        /// view.
        /// </summary>
        public bool IsNetworkErrorVisible
        {
            get
            {
                return CollaboratorAlreadyAddedErrorMessageVisible ||
                       RemoveCollaboratorFailedErrorMessageVisible ||
                       ChangeCollaboratorPermissionsFailedErrorMessageVisible ||
                       InitializingShareDialogFailedErrorMessageVisible;
            }
        }

        /// <summary>
        /// Read live from the checker; the StatusChanged subscription made in the constructor tells
        /// the view to read it again.
        /// </summary>
        public bool IsOffline => !connectionHealthChecker.IsOnline;

        public bool IsOwner
        {
            get { return isOwner; }
            set
            {
                if (value == isOwner) { return; }

                isOwner = value;
                NotifyOfPropertyChange(() => IsOwner);
                NotifyOfPropertyChange(() => IsInviteCollaboratorVisible);
            }
        }

        public bool IsCollaboratorListDownloaded
        {
            get { return isCollaboratorListDownloaded; }
            set
            {
                if (value == isCollaboratorListDownloaded) { return; }

                isCollaboratorListDownloaded = value;
                NotifyOfPropertyChange(() => IsCollaboratorListDownloaded);
            }
        }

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
                IsAddEnabled = IsValidEmail(userToAdd) && CollaboratorItems.All(p => !string.Equals(p.Email, userToAdd, StringComparison.OrdinalIgnoreCase));
                NotifyOfPropertyChange(() => UserToAdd);
            }
        }
        public bool IsAddEnabled
        {
            get { return isAddEnabled; }
            set
            {
                if (value == isAddEnabled) { return; }

                isAddEnabled = value;
                NotifyOfPropertyChange(() => IsAddEnabled);
            }
        }

        /// <summary>
        /// LorvinoDescriptor must be set, through InitializeCollaboratorList, before this is read.
        /// </summary>
        public bool IsEditorOpen => editorStatusMonitor.IsEditorOpened(LorvinoDescriptor.Lid);
        /// <summary>
        /// Kept separately from CollaboratorItems.Count: subclasses set it, and a successful
        /// removal decrements it.
        /// </summary>
        public int NumberOfCollaborators
        {
            get { return numberOfCollaborators; }
            set
            {
                if (value == numberOfCollaborators) { return; }

                numberOfCollaborators = value;
                NotifyOfPropertyChange(() => NumberOfCollaborators);
            }
        }

        public IEnumerable<LorvinoContact> LorvinoContacts => lorvinoContacts;

        /// <summary>
        /// Supplied by each subclass; AllowedContributorTypes and DefaultContributorType are read
        /// inside the base constructor, before a subclass constructor body runs, so their overrides
        /// must not rely on state that body sets.
        /// </summary>
        public abstract ContributionType[] AllowedContributorTypes { get; }
        public abstract ContributionType DefaultContributorType { get; }
        public abstract bool CanRemoveOwnUser { get; }
        public abstract bool CanModifyOwnUser { get; }
        public abstract bool CanRemoveOwnUserWhileEditorIsOpen { get; }
        public abstract string CollaboratorHasNoPermissionMessage { get; }
        /// <summary>
        /// Explicit interface members wrap the plain strings into static I18nString values.
        /// </summary>
        I18nString ICollaboratorListViewModel.CollaboratorHasNoPermissionMessage => CollaboratorHasNoPermissionMessage.ToStaticI18nString();
        I18nString ICollaboratorListViewModel.InvitationFailedErrorMessage => InvitationFailedErrorMessage.ToStaticI18nString();
        public abstract Task InviteCollaborator();
        public abstract Task ChangeCollaboratorPermissions(LorvinoCollaboratorItem collaborator, ContributionType contributionType);
        public abstract Task<bool> InitializeCollaboratorListFromServerAsync();
        public abstract Task<bool> RemoveCollaboratorServiceCallAsync(LorvinoCollaboratorItem collaborator);

        protected CollaboratorListViewModel(
            IConnectionHealthChecker connectionHealthChecker,
            IEditorStatusMonitor editorStatusMonitor,
            ILorvinoContactListStore lorvinoContactListStore,
            IDialogDisplayer dialogDisplayer)
        {
            this.connectionHealthChecker = connectionHealthChecker;
            this.editorStatusMonitor = editorStatusMonitor;
            this.lorvinoContactListStore = lorvinoContactListStore;
            this.dialogDisplayer = dialogDisplayer;

            // ContributionTypes is filled once from AllowedContributorTypes and exposed read-only;
            // the selection starts at DefaultContributorType.
            CollaboratorItems = new ObservableCollection<LorvinoCollaboratorItem>();
            ContributionTypes =
                new ReadOnlyObservableCollection<ContributionType>(
                    new BindableCollection<ContributionType>(AllowedContributorTypes));

            SelectedContributorType = DefaultContributorType;

            addContributorStream = new Subject<Unit>();
            removeCollaboratorFromLorvinoStream = new Subject<Unit>();

            // EditorOpened gives a raw value that is wrapped with Lid.Create, while EditorClosed
            // gives a descriptor whose Lid may be null; both go through
            // HandleEditorOpenStateChange.
            var subscriptions = new List<IDisposable>
            {
                connectionHealthChecker.StatusChanged.Subscribe(_ => { NotifyOfPropertyChange(() => IsOffline); }),
                editorStatusMonitor.EditorOpened.Subscribe(lidValue => HandleEditorOpenStateChange(Lid.Create(lidValue))),
                editorStatusMonitor.EditorClosed.Subscribe(args => HandleEditorOpenStateChange(args.LorvinoDescriptor?.Lid)),
                CollaboratorItems.OnPropertyChanges(x => x.Count).Subscribe(_ =>
                {
                    // The placeholder depends on the item count, so each count change triggers its
                    // notification.
                    this.NotifyOfPropertyChange(nameof(IsPlaceHolderTextVisible));
                })
            };

            this.subscriptions = subscriptions;

            this.currentUserRemovedFromLorvino = new Subject<Unit>();

            this.lorvinoContacts = new List<LorvinoContact>();
        }

        public virtual bool IsValidEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                return false;
            }

            var regex = new System.Text.RegularExpressions.Regex(@"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
            return regex.IsMatch(email);
        }

        protected LorvinoContact GetLorvinoContact(string email)
        {
            // Case-insensitive match on email; returns null when no contact has that address.
            return LorvinoContacts.FirstOrDefault(p => string.Equals(email, p.Email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// With no editorId the standalone dialog is awaited; otherwise the in-editor dialog
        /// answers synchronously and its result is wrapped in a completed task.
        /// </summary>
        private async Task<RemoveCurrentUserConfirmationResult> ConfirmRemoveCurrentUser(string title, Lid editorId)
        {
            if (editorId == null)
            {
                return await dialogDisplayer.ShowRemoveCurrentUserConfirmationAsync(title);
            }

            return await Task.FromResult(dialogDisplayer.ShowRemoveCurrentUserConfirmationInEditor(title, editorId));
        }

        /// <summary>
        /// The OnNext comes first, so a removal-failure message from an earlier attempt is hidden
        /// as soon as a new removal starts.
        /// </summary>
        public virtual async Task<RemoveCollaboratorResult> RemoveCollaboratorFromLorvino(LorvinoCollaboratorItem collaborator)
        {
            removeCollaboratorFromLorvinoStream.OnNext(Unit.Default);
            collaborator.IsInProgress = true;

            var isCurrentUser = collaborator.IsCurrentUser;

            // Only removing yourself needs confirmation; a cancel clears the progress flag and
            // returns before any service call.
            if (isCurrentUser)
            {
                var result = await ConfirmRemoveCurrentUser(LorvinoDescriptor.Title, editorId);
                if (!result.IsDeleteConfirmed)
                {
                    collaborator.IsInProgress = false;
                    return RemoveCollaboratorResult.Cancelled;
                }
            }

            var serviceCallResult = await RemoveCollaboratorServiceCallAsync(collaborator);
            if (serviceCallResult)
            {
                // Matches by exact, case-sensitive email, unlike the ignore-case check in
                // UserToAdd; the counter is decremented whether or not an item was found.
                CollaboratorItems.Remove(CollaboratorItems.FirstOrDefault(t => t.Email == collaborator.Email));
                NumberOfCollaborators--;

                if (isCurrentUser)
                {
                    currentUserRemovedFromLorvino.OnNext(Unit.Default);
                }
            }
            else
            {
                // The failure message stays until the next removal attempt or
                // MessageVisibileSeconds, 5 seconds, pass.
                this.ShowMessageUntilUserInputOrTimeSpan(removeCollaboratorFromLorvinoStream,
                    () => RemoveCollaboratorFailedErrorMessageVisible);
            }

            // Reached on both success and failure, so the item never stays in progress once the
            // call returns.
            collaborator.IsInProgress = false;
            return serviceCallResult ? RemoveCollaboratorResult.Success : RemoveCollaboratorResult.Failure;
        }

        public virtual async Task<bool> InitializeCollaboratorList(LorvinoDescriptor lorvinoDescriptor, bool showInEditor)
        {
            // Sets the descriptor first, since IsEditorOpen, HandleEditorOpenStateChange and
            // ConfirmRemoveCurrentUser read it. With showInEditor false, editorId keeps any
            // earlier value.
            LorvinoDescriptor = lorvinoDescriptor;
            if (showInEditor)
            {
                this.editorId = lorvinoDescriptor.Lid;
            }

            // The delay runs alongside the server load: a load of 0.5 s returns after about 2 s,
            // and a load of 3 s after about 3 s. A fault in the load is rethrown by WhenAll.
            var waitingTask = Task.Delay(WaitingForLoadingTimeSpan);
            var initTask = InitializeCollaboratorListFromServerAsync();
            await Task.WhenAll(waitingTask, initTask);

            // Both tasks have completed here, so Result does not block.
            var isSucceeded = initTask.Result;
            if (isSucceeded)
            {
                // Contacts are refreshed only after a successful load; on failure the previous
                // list stays.
                await InitializeContactsForAutoCompletion();
            }

            return isSucceeded;
        }

        public async Task InitializeContactsForAutoCompletion()
        {
            lorvinoContacts = await lorvinoContactListStore.Refresh();
        }

        /// <summary>
        /// An empty filter returns null rather than an empty sequence. A contact matches when its
        /// name or its email contains the filter, ignoring case; &amp;&amp; binds tighter than ||,
        /// so each null check guards only its own field.
        /// </summary>
        public IEnumerable GetSuggestions(string filter)
        {
            if (string.IsNullOrEmpty(filter))
            {
                return null;
            }

            var res = lorvinoContacts.Where(x =>
                x.Name != null && x.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0 ||
                x.Email != null && x.Email.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0);

            // Enumerates the matches once to stamp HighlightText on the shared contact objects, so
            // each one keeps the most recent filter; the returned query is lazy and filters again
            // when read.
            res.Apply(x => { x.HighlightText = filter; });
            return res;
        }

        /// <summary>
        /// Standard dispose pattern; only the managed subscriptions are released.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            // Clearing after disposing makes a second Dispose call find nothing to release.
            subscriptions?.DisposeAll();
            subscriptions?.Clear();
        }

        /// <summary>
        /// Sets the flag to true at once, then clears it on whichever comes first: the first value
        /// on userInputStream completes the Take(1), or no value within visibleSeconds makes
        /// Timeout raise an error. Both the completion and the error handler set it back to false.
        /// </summary>
        public void ShowMessageUntilUserInputOrTimeSpan(IObservable<Unit> userInputStream,
            Expression<Func<bool>> propertyToSet, int visibleSeconds = MessageVisibileSeconds)
        {
            this.AssignProperty(propertyToSet, true);
            userInputStream
                .Take(1)
                .Timeout(TimeSpan.FromSeconds(visibleSeconds))
                .Subscribe(_ => { }, _ => this.AssignProperty(propertyToSet, false),
                    () => this.AssignProperty(propertyToSet, false));
        }

        /// <summary>
        /// Rebuilds the body of an expression such as () =&gt; SomeFlag into an assignment and
        /// compiles and runs it, which calls the real setter and its notifications. The body must
        /// be a writable member, or Expression.Assign throws. IsNetworkErrorVisible is notified
        /// after every assignment.
        /// </summary>
        public void AssignProperty<T>(Expression<Func<T>> propertyToSet, T value)
        {
            Expression<Action> lambdaExpression =
                Expression.Lambda<Action>(
                    Expression.Assign(propertyToSet.Body, Expression.Constant(value, typeof(T))));

            lambdaExpression.Compile().Invoke();
            NotifyOfPropertyChange(() => IsNetworkErrorVisible);
        }

        /// <summary>
        /// Only subclasses set this; the interface exposes it as an I18nString.
        /// </summary>
        public string InvitationFailedErrorMessage
        {
            get { return invitationFailedErrorMessage; }
            protected set
            {
                if (invitationFailedErrorMessage == value) { return; }

                invitationFailedErrorMessage = value;
                NotifyOfPropertyChange(() => InvitationFailedErrorMessage);
            }
        }

        /// <summary>
        /// Any permission other than edit maps to View.
        /// </summary>
        protected LorvinoSharePermissions GetLorvinoSharePermissions(bool canEdit)
        {
            if (!canEdit)
            {
                return LorvinoSharePermissions.View;
            }

            return LorvinoSharePermissions.Edit;
        }

        /// <summary>
        /// Notifies only for a valid Lid that matches the loaded descriptor; events for other
        /// editors, or arriving before InitializeCollaboratorList, are ignored.
        /// </summary>
        private void HandleEditorOpenStateChange(Lid lid)
        {
            if (lid.IsValid() && LorvinoDescriptor != null && LorvinoDescriptor.Lid == lid)
            {
                NotifyOfPropertyChange(() => IsEditorOpen);
            }
        }

        /// <summary>
        /// Goes through the property setter, so an unchanged role raises no notification.
        /// </summary>
        public void ChangeUserRole(ContributionType role)
        {
            SelectedContributorType = role;
        }

        /// <summary>
        /// True while the list holds exactly one item; the constructor's Count subscription
        /// refreshes it.
        /// </summary>
        public virtual bool IsPlaceHolderTextVisible => CollaboratorItems.Count == 1;
    }
}
