/*
 * Lets the user choose which folders a lorvino belongs to, and reports only the folders whose
 * membership changed. Initialize reads the folders from the folder store, sorted by name, marks
 * each one selected when its Oids contain the descriptor's Oid, and records that starting state
 * per Fid. The add button is enabled only while online and while at least one folder differs from
 * its recorded state. The connection subscription and each folder's selection subscription
 * re-raise that property. CreateNewResult splits the changed folders into ids to add and ids to
 * remove. Initialize must run before Folders or the result is read.
 */
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Filter;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    public class AddLorvinoToFolderDialogViewModel : DialogViewModelBase<AddLorvinoToFolderDialogResult, CommonUserAction>, IAddLorvinoToFolderDialogViewModel
    {
        private readonly IFolderStore folderStore;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly List<IDisposable> subscriptions;
        /// <summary>
        /// Selection state of each folder as first set in Initialize, keyed by Fid. FoldersToChange
        /// compares against it, so a folder ticked and then unticked again counts as unchanged.
        /// </summary>
        private readonly Dictionary<Fid, bool> initialFolderSelectionStates;

        private bool isOnline;

        public override WindowId ParentWindowId => WindowId.MainWindow;

        public LorvinoDescriptor LorvinoDescriptor { get; set; }

        public string Title => LorvinoDescriptor.Title;

        public bool IsOnline
        {
            get { return isOnline; }
            set
            {
                if (isOnline != value)
                {
                    isOnline = value;
                    NotifyOfPropertyChange(nameof(IsOnline));
                    // IsAddToFolderButtonEnabled is computed from IsOnline and has no backing
                    // field, so its change has to be raised here too.
                    NotifyOfPropertyChange(nameof(IsAddToFolderButtonEnabled));
                }
            }
        }

        public bool IsAddToFolderButtonEnabled => IsOnline && FoldersToChange.Any();

        public AddLorvinoToFolderDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper, IFolderStore folderStore, IConnectionHealthChecker connectionHealthChecker) 
            : base(localizableViewModelHelper)
        {
            this.folderStore = folderStore;
            this.connectionHealthChecker = connectionHealthChecker;
            // The list holds every subscription so that Dispose can release them all together.
            // StartWith pushes the current IsOnline value first, so the property is right at once
            // instead of waiting for the first status change.
            this.subscriptions = new List<IDisposable>
            {
                connectionHealthChecker.StatusChanged.StartWith(connectionHealthChecker.IsOnline).Subscribe(status => { IsOnline = status; })
            };
            initialFolderSelectionStates = new Dictionary<Fid, bool>();
        }

        public ReadOnlyObservableCollection<LorvinoFolderViewModel> Folders { get; private set; }

        public void Initialize(LorvinoDescriptor lorvinoDescriptor)
        {
            LorvinoDescriptor = lorvinoDescriptor;
            IEnumerable<IFolder> folders = folderStore.GetFolders();
            var observableFolders = new BindableCollection<LorvinoFolderViewModel>();
            // The read-only wrapper is a view over observableFolders, so folders added in the loop
            // below appear through Folders.
            Folders = new ReadOnlyObservableCollection<LorvinoFolderViewModel>(observableFolders);

            // sort the folders by name
            IEnumerable<IFolder> orderedFolders = folders.OrderBy(f => f.Name);

            foreach (var folder in orderedFolders)
            {
                var folderViewModel = new LorvinoFolderViewModel(folder.Name, folder.Fid, folder.IsShared, folder.IsOwnedByMe);
                observableFolders.Add(folderViewModel);
                folderViewModel.IsSelected = folder.Oids.Any(x => x == lorvinoDescriptor.Oid);
                // Dictionary.Add throws on a Fid that is already present. This happens if the
                // store returns two folders with the same Fid, or if Initialize runs twice on one
                // instance.
                initialFolderSelectionStates.Add(folderViewModel.Fid, folderViewModel.IsSelected);

                // FoldersToChange is recomputed on every read, so each checkbox toggle only needs
                // to re-raise the enabled property.
                subscriptions.Add(folderViewModel.IsSelectedStream.Subscribe(_ =>
                {
                    NotifyOfPropertyChange(nameof(IsAddToFolderButtonEnabled));
                }));
            }
        }

        public void SaveAndClose()
        {
            DialogResult = CommonUserAction.Default;
        }

        public override AddLorvinoToFolderDialogResult CreateNewResult(CommonUserAction userAction)
        {
            if (userAction != CommonUserAction.Default)
                return new AddLorvinoToFolderDialogResult();

            // ToList evaluates the change filter once. Example: A starts selected and is now
            // cleared, and B starts cleared and is now selected; the result adds [B] and removes
            // [A].
            var foldersToChange = FoldersToChange.ToList();

            if (!foldersToChange.Any())
                return new AddLorvinoToFolderDialogResult();

            return new AddLorvinoToFolderDialogResult(
                folderIdsToAdd: foldersToChange.Where(p => p.IsSelected).Select(p => p.Fid),
                folderIdsToRemove: foldersToChange.Where(p => !p.IsSelected).Select(p => p.Fid)
            );
        }

        public override void Dispose()
        {
            base.Dispose();
            subscriptions.DisposeAll();
        }

        /// <summary>
        /// Throws a null reference if Initialize has not run yet, because Folders is still null.
        /// </summary>
        private IEnumerable<LorvinoFolderViewModel> FoldersToChange =>
            Folders.Where(x => x.IsSelected != initialFolderSelectionStates[x.Fid]);
    }
}
