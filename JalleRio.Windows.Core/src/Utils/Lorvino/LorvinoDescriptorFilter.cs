/*
 * Answers queries over the descriptor collection exposed by the injected store, reading
 * LorvinoDescriptorsClone afresh on each call. Lookups return a single descriptor by Oid or Lid.
 * List queries filter by local status, download flags, owner or search text, then sort newest
 * first through OrderLorvinoDescriptorsByModifiedDate. IsLorvinoVisible decides whether a
 * descriptor shows on the home screen and delegates the synced view to GetSyncedLorvinoVisibility.
 */
using System.Collections.Generic;
using System.Linq;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Filter;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    public class LorvinoDescriptorFilter : ILorvinoDescriptorFilter
    {
        private readonly ILorvinoStore lorvinoStore;

        public LorvinoDescriptorFilter(ILorvinoStore lorvinoStore)
        {
            this.lorvinoStore = lorvinoStore;
        }

        public LorvinoDescriptor GetLorvinoDescriptorByOid(Oid oid)
        {
            // FirstOrDefault yields the type's default when nothing matches, and with duplicates
            // the first in store order wins; the Lid lookup below behaves the same way.
            return lorvinoStore.LorvinoDescriptorsClone.FirstOrDefault(p => p.Oid == oid);
        }

        public LorvinoDescriptor GetLorvinoDescriptorByLid(Lid lid)
        {
            return lorvinoStore.LorvinoDescriptorsClone.FirstOrDefault(p => p.Lid == lid);
        }

        public List<LorvinoDescriptor> GetSyncedLorvinoDescriptors()
        {
            // Synced here means any descriptor for which IsLocal() is false.
            return OrderLorvinoDescriptorsByModifiedDate(lorvinoStore.LorvinoDescriptorsClone.Where(x => !x.IsLocal()));
        }

        public List<LorvinoDescriptor> GetDownloadableLorvinoDescriptors()
        {
            // The explicit comparison with true keeps only descriptors whose flag is true.
            return OrderLorvinoDescriptorsByModifiedDate(lorvinoStore.LorvinoDescriptorsClone.Where(p => p.IsDownloadable == true));
        }

        public List<LorvinoDescriptor> FindLorvinoDescriptorsByTitleOrDescription(string searchText)
        {
            // An empty or null search returns an empty list rather than every descriptor.
            if (lorvinoStore.LorvinoDescriptorsClone == null || string.IsNullOrEmpty(searchText))
            {
                return new List<LorvinoDescriptor>();
            }

            // The query is upper-cased once here so IsInText only has to upper-case each field;
            // for example "map" becomes "MAP" and matches the title "Road Map".
            searchText = searchText.ToUpperInvariant();
            var searchResults = SearchInTitleAndInDescription(searchText);

            return OrderLorvinoDescriptorsByModifiedDate(searchResults);
        }

        public IEnumerable<LorvinoDescriptor> FindLorvinoDescriptorsByTitleStartWith(string titleStartWith)
        {
            // The match is ordinal and case-insensitive, the result is not sorted, and the filter
            // is deferred until the caller enumerates it.
            return lorvinoStore.LorvinoDescriptorsClone.Where(p => p.Title.StartsWith(titleStartWith,System.StringComparison.OrdinalIgnoreCase));
        }

        public List<LorvinoDescriptor> GetSyncedLorvinoDescriptorsByOwner(UserId ownerId, bool isOwned=true)
        {
            // An invalid owner id yields an empty list, whatever isOwned is.
            if (!ownerId.IsValid())
            {
                return new List<LorvinoDescriptor>();
            }
            // With isOwned true the owner must equal ownerId; with false it must differ. Both
            // branches exclude local descriptors.
            return OrderLorvinoDescriptorsByModifiedDate(isOwned?lorvinoStore.LorvinoDescriptorsClone.Where(p => p.OwnerId == ownerId && !p.IsLocal()):lorvinoStore.LorvinoDescriptorsClone.Where(p => p.OwnerId != ownerId && !p.IsLocal()));
        }

        public List<LorvinoDescriptor> GetLocalLorvinoDescriptors()
        {
            return OrderLorvinoDescriptorsByModifiedDate(lorvinoStore.LorvinoDescriptorsClone.Where(p => p.IsLocal()));
        }

        public int GetUnsyncedLorvinoCount()
        {
            // A non-local descriptor counts when either flag is false, so one with
            // IsLorvinoDescriptorDownloadedFromServer true but IsDownloaded false is still
            // counted.
            return (lorvinoStore.LorvinoDescriptorsClone == null)
                ? 0
                : lorvinoStore.LorvinoDescriptorsClone.Count(x => !x.IsLocal() && (!x.IsLorvinoDescriptorDownloadedFromServer || !x.IsDownloaded));
        }

        public bool IsLorvinoVisible(LorvinoDescriptor lorvinoDescriptor, HomeScreenState homeScreenState)
        {
            // Without a screen state nothing is hidden.
            if (homeScreenState == null)
            {
                return true;
            }

            if (homeScreenState.LorvinoListView == LorvinoListView.LocalPrezis)
            {
                return lorvinoDescriptor.IsLocal();
            }

            // A descriptor waiting to be added to the selected folder after upload is shown even
            // if the view's own rules would hide it.
            var selectedFolder = homeScreenState.LorvinoFilter as LorvinoFilterViewModelFolder;
            if (selectedFolder != null && selectedFolder.Fid == lorvinoDescriptor.LorvinoState.FolderToAddAfterUpload)
            {
                return true;
            }

            // Outside the local and online views, only descriptors with a valid Lid that appear in
            // CurrentlyVisibleLorvinoLids are shown; an invalid Lid always hides the item.
            return homeScreenState.LorvinoListView == LorvinoListView.SyncedPrezis ? GetSyncedLorvinoVisibility(lorvinoDescriptor, homeScreenState) : lorvinoDescriptor.Lid.IsValid() && homeScreenState.CurrentlyVisibleLorvinoLids.Contains(lorvinoDescriptor.Lid);
        }

        private bool GetSyncedLorvinoVisibility(LorvinoDescriptor lorvinoDescriptor, HomeScreenState homeScreenState)
        {
            if (lorvinoDescriptor.IsLocal())
            {
                return false;
            }

            // None hides every synced descriptor, and All shows every non-local one.
            switch (homeScreenState.LorvinoFilterType)
            {
                case LorvinoFilterType.None:
                    return false;
                case LorvinoFilterType.All:
                    return true;

                case LorvinoFilterType.Folder:
                    // The folder filter checks Oid against CurrentlyVisibleLorvinoOids, unlike the
                    // Lid check used outside the synced view.
                    return lorvinoDescriptor.Oid.IsValid() && homeScreenState.CurrentlyVisibleLorvinoOids.Contains(lorvinoDescriptor.Oid);

                case LorvinoFilterType.OwnedByMe:
                    return (lorvinoDescriptor.OwnerId == homeScreenState.OwnerId);

                case LorvinoFilterType.SharedWithMe:
                    return (lorvinoDescriptor.OwnerId != homeScreenState.OwnerId);

                default:
                    // Any filter type without a case here throws instead of silently hiding or
                    // showing items.
                    throw new System.NotImplementedException(string.Format("{0} is not handled.", homeScreenState.LorvinoFilterType));
            }
        }

        private IEnumerable<LorvinoDescriptor> SearchInTitleAndInDescription(string upperInvariantSearchText)
        {
            return lorvinoStore.LorvinoDescriptorsClone
                .Where(p =>
                    SearchInTitleAndDescription(p, upperInvariantSearchText)
                );
        }

        private bool SearchInTitleAndDescription(LorvinoDescriptor lorvinoDescriptor, string upperInvariantSearchText)
        {
            return IsInText(lorvinoDescriptor.Description, upperInvariantSearchText) || IsInText(lorvinoDescriptor.Title, upperInvariantSearchText);
        }

        private static bool IsInText(string text, string upperInvariantSearchText)
        {
            // Null or empty fields never match, and Contains compares ordinally after both sides
            // are upper-cased.
            return !string.IsNullOrEmpty(text) && text.ToUpperInvariant().Contains(upperInvariantSearchText);
        }

        private List<LorvinoDescriptor> OrderLorvinoDescriptorsByModifiedDate(IEnumerable<LorvinoDescriptor> lorvinoDescriptors)
        {
            // OrderByDescending is stable, so descriptors with equal LastModifiedAt keep their
            // store order.
            return lorvinoDescriptors.OrderByDescending(p => p.LastModifiedAt).ToList();
        }

        private List<LorvinoDescriptor> GetLorvinoDescriptorsFromStore()
        {
            // ToList copies the current sequence into a new list.
            return lorvinoStore.LorvinoDescriptorsClone.ToList();
        }
    }
}
