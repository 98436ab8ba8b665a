/*
 * Keeps an observable list of filter entries: fixed entries supplied by a subclass through
 * BaseFilters, followed by one folder entry per folder in the folder store. The constructor fills
 * the list and then subscribes to three streams. New folder sets from the store are merged into
 * the existing entries on the UI scheduler, connectivity changes decide whether folder creation is
 * enabled, and logout clears the selection. Create, rename and delete call the store first and
 * change the list only when the store reports success or returns a folder. Dispose releases the
 * entries and those subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels.Filter
{
    public abstract class LorvinoFilterListViewModel : BindableCollection<ILorvinoFilterViewModel>, ILorvinoFilterListViewModel
    {
        /// <summary>
        /// Static, so these two instances are shared by every list instance rather than created per
        /// list.
        /// </summary>
        public static readonly ILorvinoFilterViewModel[] PredefinedFilters = {
            new LorvinoFilterViewModelOwned(),
            new LorvinoFilterViewModelShared()
        };

        private const string AddFolderText = "AddFolder";
        private const string OwnedByMeFilterText = "OwnedByMePrezisFilter";
        private const string SharedWithMeFilterText = "SharedPrezisFilter";
        private const int MaxFolderNameLength = 100;
        private readonly IFolderStore folderStore;
        private readonly IAppDependentI18n appDependentI18n;
        private readonly ILocalizationManager localizationManager;
        private readonly IStructuredLogging structuredLogging;
        private readonly IDialogDisplayer dialogDisplayer;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly ISchedulerHelper schedulerHelper;
        /// <summary>
        /// Holds the three subscriptions made in the constructor; they are released together in
        /// Dispose.
        /// </summary>
        private readonly List<IDisposable> subscriptions; 

        /// <summary>
        /// Lower bound on how long CreateFilterAsync takes, measured from before the store call.
        /// </summary>
        private static readonly TimeSpan MinimumTimeToWaitWhenCreatingAFilter = TimeSpan.FromSeconds(1);

        public LorvinoFilterListViewModel(IFolderStore folderStore,
            IAppDependentI18n appDependentI18n,
            ILocalizationManager localizationManager,
            IStructuredLogging structuredLogging,
            IDialogDisplayer dialogDisplayer,
            IConnectionHealthChecker connectionHealthChecker,
            IUserAuthenticator userAuthenticator,
            ISchedulerHelper schedulerHelper)
        {
            this.folderStore = folderStore;
            this.appDependentI18n = appDependentI18n;
            this.localizationManager = localizationManager;
            this.structuredLogging = structuredLogging;
            this.dialogDisplayer = dialogDisplayer;
            this.connectionHealthChecker = connectionHealthChecker;
            this.schedulerHelper = schedulerHelper;

            // Initialize runs before any subscription exists, so the first fill uses folders read
            // directly through GetFolders; later changes arrive through the store subscription.
            this.Initialize();
            // The store stream is observed on the UI scheduler because RefreshFilters mutates this
            // collection; StartWith pushes the current online state at subscription time, so
            // IsOnline is set before the first change event.
            this.subscriptions = new List<IDisposable>
            {
                this.folderStore.ObserveOn(schedulerHelper.UIScheduler).Subscribe(this.RefreshFilters),

                this.connectionHealthChecker.StatusChanged.StartWith(this.connectionHealthChecker.IsOnline).Subscribe(status => this.IsOnline = status),

                userAuthenticator.AuthenticationResultCachedStream.Where(x => x.AuthenticationEvent == AuthenticationEvent.UserLoggedOut)
                    .Subscribe(_ => this.SelectedFilter = null)
            };
        }

        public abstract ILorvinoFilterViewModel[] BaseFilters { get; }
        private ILorvinoFilterViewModel selectedFilter;

        public virtual ILorvinoFilterViewModel SelectedFilter
        {
            get { return this.selectedFilter; }
            set
            {
                // A filter whose FilterType is None (a separator or the new-folder entry) can never
                // become the selection; null is still accepted so logout can clear it.
                if (this.selectedFilter != value && (value == null || value.FilterType != LorvinoFilterType.None))
                {
                    this.selectedFilter = value;
                    this.NotifyOfPropertyChange("SelectedFilter");
                }
            }
        }

        /// <summary>
        /// Derived from IsOnline and IsCreatingFolder, which is why both of their setters also
        /// raise change notification for this property.
        /// </summary>
        public bool IsCreateFolderEnabled
        {
            get { return this.IsOnline && !this.IsCreatingFolder; }
        }

        private bool isCreatingFolder;
        public bool IsCreatingFolder
        {
            get { return this.isCreatingFolder; }
            set
            {
                if (this.isCreatingFolder != value)
                {
                    this.isCreatingFolder = value;
                    this.NotifyOfPropertyChange("IsCreatingFolder");
                    this.NotifyOfPropertyChange("IsCreateFolderEnabled");
                }
            }
        }

        private bool isOnline;
        public bool IsOnline
        {
            get { return this.isOnline; }
            set
            {
                if (this.isOnline != value)
                {
                    this.isOnline = value;
                    this.NotifyOfPropertyChange("IsOnline");
                    this.NotifyOfPropertyChange("IsCreateFolderEnabled");
                }
            }
        }

        /// <summary>
        /// Only folder entries can be renamed, so for predefined or base filters the call does
        /// nothing. Setting IsRenaming puts the entry into edit mode; the edit ends through
        /// FinishRenameSelectedFolderAsync or LogRenameClosedByPressingEscape.
        /// </summary>
        public void StartRenameSelectedFilter()
        {
            if (this.SelectedFilter == null)
            {
                return;
            }

            var filterViewModelFolder = this.SelectedFilter as LorvinoFilterViewModelFolder;
            if (filterViewModelFolder != null)
            {
                this.structuredLogging.Log(
                    action: ActionLogFieldValues.ChangeFolderTitle,
                    @object: ObjectLogFieldValues.Folder,
                    trigger: TriggerLogFieldValues.Init);
                filterViewModelFolder.IsRenaming = true;
            }
        }
        
        public async Task FinishRenameSelectedFolderAsync()
        {
            var filter = this.SelectedFilter;
            if (filter == null)
            {
                return;
            }
            var folderFilter = filter as LorvinoFilterViewModelFolder;
            if (folderFilter == null)
            {
                return;
            }

            // A null or empty name ends the rename without contacting the store and without
            // calling RevertRename, so the entry is left as it is.
            var testedName = folderFilter.Name;
            if (string.IsNullOrEmpty(testedName))
            {
                return;
            }
            // The trigger field records whether the edit was closed with Enter or by a button.
            this.structuredLogging.Create(
                    action: ActionLogFieldValues.ChangeFolderTitleModified,
                    @object: ObjectLogFieldValues.FolderTitle,
                    trigger: folderFilter.IsRenamedCloseByPressingEnter ? TriggerLogFieldValues.Keyboard : TriggerLogFieldValues.Button)
                .WithField("new_name", testedName)
                .Log();

            var isSuccess = await this.folderStore.RenameFolderAsync(folderFilter.Fid, testedName);

            // A new name can move the folder in the sort order, so the list is re-sorted and
            // SelectedFilter is renotified for bound views. A rename the store rejects restores
            // the previous name through RevertRename.
            if (isSuccess)
            {
                this.Sort(this.FilterSort);
                this.NotifyOfPropertyChange("SelectedFilter");
            }
            else
            {
                folderFilter.RevertRename();
            }
        }

        /// <summary>
        /// Only records the cancelled rename; it does not change or revert the name.
        /// </summary>
        public void LogRenameClosedByPressingEscape()
        {
            var filter = this.SelectedFilter;
            if (filter == null)
            {
                return;
            }

            var folderFilter = filter as LorvinoFilterViewModelFolder;
            if (folderFilter == null)
            {
                return;
            }

            this.structuredLogging
                .Create(
                    action: ActionLogFieldValues.ChangeFolderTitleCanceled,
                    @object: ObjectLogFieldValues.FolderTitle,
                    trigger: TriggerLogFieldValues.Keyboard)
                .WithField("folder_uuid", folderFilter.Fid.RemoteId)
                .WithField("name", folderFilter.Name)
                .Log();
        }

        public async Task DeleteSelectedFilterAsync()
        {
            var filter = this.SelectedFilter;
            if (filter == null)
            {
                return;
            }
            var folderFilter = filter as LorvinoFilterViewModelFolder;
            if (folderFilter == null)
            {
                return;
            }

            this.structuredLogging
                .Create(
                    action: ActionLogFieldValues.Delete,
                    @object: ObjectLogFieldValues.Folder,
                    trigger: TriggerLogFieldValues.Init)
                .WithField("folder_uuid", folderFilter.Fid.RemoteId)
                .WithField("name", folderFilter.Name)
                .Log();

            // Names over 100 characters are cut for the dialog title. A 150-character name shows
            // as its first 100 characters plus "...", 103 in all, while the log above still gets
            // the full name.
            var folderName = folderFilter.Name.Length > MaxFolderNameLength
                ? folderFilter.Name.Substring(0, MaxFolderNameLength) + "..."
                : folderFilter.Name;

            var result = await
                this.dialogDisplayer.ShowMessageBoxAsync(
                        this.appDependentI18n.I18n.DeleteFolderText(this.appDependentI18n.SyncedPrezisFilterName.Value),
                        this.appDependentI18n.I18n.DeleteFolderTitle(folderName))
                    .WithWarningImage()
                    .WithCancelButton(this.appDependentI18n.I18n)
                    .WithDefaultButton(this.appDependentI18n.I18n.DeleteFolderDeleteButton);
            // The entry is removed only if the default delete button was chosen and the store
            // reports success; cancelling or a failed delete leaves the list unchanged.
            if (result.IsDefaultSelected)
            {
                if (await this.folderStore.DeleteFolderAsync(folderFilter.Fid))
                {
                    this.Remove(folderFilter);
                }
            }
        }

        public async Task CreateFilterAsync()
        {
            // Prevents a second creation while one is running, and any creation while offline.
            if (!this.IsCreateFolderEnabled)
            {
                return;
            }
                
            this.IsCreatingFolder = true;
            this.structuredLogging.Log(ActionLogFieldValues.CreateFolder, ObjectLogFieldValues.Folder, TriggerLogFieldValues.Init);

            using (var timeMeasure = this.schedulerHelper.StartTimeMeasure())
            {
                var folder = await this.folderStore.CreateFolderAsync(appDependentI18n.I18n.NewFolderName.Value);

                // The time measure started before the store call, so the one-second minimum counts
                // from the start of creation rather than being added after it.
                await timeMeasure.EnsureTimePassed(MinimumTimeToWaitWhenCreatingAFilter);

                if (folder != null)
                {
                    // A null folder means creation failed and nothing is added. Otherwise the new
                    // entry is inserted with promptRename set and becomes the selection.
                    this.SelectedFilter = AddFolder(folder, true);
                }
            }

            this.IsCreatingFolder = false;
        }

        /// <summary>
        /// Adds the subclass's base filters first and then merges in the store's current folders.
        /// Returns an already completed task.
        /// </summary>
        public virtual Task Initialize()
        {
            this.AddRange(this.BaseFilters);
            this.RefreshFilters(this.folderStore.GetFolders());

            return Task.Delay(0);
        }

        /// <summary>
        /// Merges a new folder set into the current entries, matching by Fid. Non-folder entries
        /// are never touched. Folder entries with no incoming match are removed, matched ones are
        /// updated in place, and the result is re-sorted.
        /// </summary>
        public virtual void RefreshFilters(IEnumerable<IFolder> folders)
        {
            var notProcessedYetFolders = new List<IFolder>(folders);
            int i = 0;
            while (i < this.Count)
            {
                var filter = this[i] as LorvinoFilterViewModelFolder;
                if (filter == null)
                {
                    i++;
                    continue;
                }
                // SingleOrDefault throws if the incoming folders contain two with the same Fid.
                var folder = notProcessedYetFolders.SingleOrDefault(folderT => folderT.Fid == filter.Fid);
                if (folder == null)
                {
                    // The index is not advanced because RemoveAt shifts the next entry into
                    // position i.
                    this.RemoveAt(i);
                    continue;
                }

                filter.Update(folder);
                if (filter == this.SelectedFilter)
                {
                    // The selected entry's data changed in place, so the selection is renotified
                    // even though the reference is the same.
                    this.NotifyOfPropertyChange("SelectedFilter");
                }
                i++;
            }
            // notProcessedYetFolders is never pruned, so every incoming folder is checked here,
            // and only those without an entry are added. Example: entries A and B with incoming B
            // and C end with A removed, B updated and C added.
            foreach (var folder in notProcessedYetFolders)
            {
                if (this.OfType<LorvinoFilterViewModelFolder>().All(filter => filter.Fid != folder.Fid))
                    this.AddFolder(folder);
            }
            this.Sort(this.FilterSort);
        }

        /// <summary>
        /// Places folder entries before all other entries and orders folders by name using the
        /// current UI culture; two non-folder entries compare as equal. Example: folders "b" and
        /// "a" and the owned filter sort as "a", "b", owned.
        /// </summary>
        protected virtual int FilterSort(ILorvinoFilterViewModel f1, ILorvinoFilterViewModel f2)
        {
            var folder1 = f1 as LorvinoFilterViewModelFolder;
            var folder2 = f2 as LorvinoFilterViewModelFolder;
            if (folder1 == null && folder2 != null)
            {
                return 1;
            }
            if (folder1 != null && folder2 == null)
            {
                return -1;
            }
            if (folder1 != null && folder2 != null)
            {
                return 
                    this.localizationManager.CurrentUICulture.CompareInfo.Compare(folder1.Name, folder2.Name);
            }
            return 0;
        }

        /// <summary>
        /// Subclasses decide where a new folder entry is placed in the collection.
        /// </summary>
        protected abstract void InsertFolder(LorvinoFilterViewModelFolder folder);
        
        /// <summary>
        /// Creates the entry from this list, the folder and the promptRename flag, lets the
        /// subclass place it, and returns it so CreateFilterAsync can select it.
        /// </summary>
        private LorvinoFilterViewModelFolder AddFolder(IFolder folder, bool promptRename = false)
        {
            var filter = new LorvinoFilterViewModelFolder(this, folder, promptRename);
            this.InsertFolder(filter);
            return filter;
        }

        /// <summary>
        /// Disposes every entry that implements IDisposable, then the subscriptions. Clearing the
        /// list means a repeated call finds no subscriptions to dispose.
        /// </summary>
        public void Dispose()
        {
            this.OfType<IDisposable>().DisposeAll();
            this.subscriptions.DisposeAll();
            this.subscriptions.Clear();
        }

        /// <summary>
        /// Runs collection-change work inline on the calling thread instead of dispatching it; the
        /// store stream is already observed on the UI scheduler.
        /// </summary>
        protected override void OnUIThread(Action action)
        {
            action();
        }
    }
}
