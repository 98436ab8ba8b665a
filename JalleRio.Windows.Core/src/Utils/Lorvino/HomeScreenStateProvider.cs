/*
 * Turns the home screen inputs into a HomeScreenState that says which items are visible. A
 * non-empty search text wins over the list view and filter, and yields the lids of descriptors
 * whose title or description matches. Otherwise the state is built from the list view and filter
 * type: the descriptor filter supplies local or synced descriptors, or a folder filter supplies
 * oids. Without a user account no visible sets are assigned.
 */
using System;
using System.Collections.Generic;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Filter;
using JalleRio.Windows.Core.ViewModels.Interfaces;
 
namespace JalleRio.Windows.Core.Utils.Lorvino
{
	public class HomeScreenStateProvider : IHomeScreenStateProvider
	{
		readonly IPreferencesDataStorage preferencesDataStorage;
		readonly ILorvinoDescriptorFilter lorvinoDescriptorFilter;

		public HomeScreenStateProvider(IPreferencesDataStorage preferencesDataStorage, ILorvinoDescriptorFilter lorvinoDescriptorFilter)
		{
			this.preferencesDataStorage = preferencesDataStorage;
			this.lorvinoDescriptorFilter = lorvinoDescriptorFilter;
		}

		public HomeScreenState Map(LorvinoListView lorvinoListView, ILorvinoFilterViewModel lorvinoFilter, string searchText)
		{
			// IsNullOrEmpty lets whitespace through, so a search text of a single space still
			// takes the search path.
			if (!string.IsNullOrEmpty(searchText))
			{
				return new HomeScreenState(searchText)
				{
					CurrentlyVisibleLorvinoLids = GetSearchedLorvinoDescriptors(searchText).ToLidSet()
				};
			}
			return GetFilteredLorvinoDescriptors(lorvinoListView, lorvinoFilter);
		}

		HomeScreenState GetFilteredLorvinoDescriptors(LorvinoListView lorvinoListView, ILorvinoFilterViewModel lorvinoFilter)
		{
			if (preferencesDataStorage.UserAccount == null)
			{
				return new HomeScreenState(lorvinoListView, lorvinoFilter, null);
			}

			var currentUserId = preferencesDataStorage.UserAccount.UserId;
			var lorvinoDescriptors = new List<LorvinoDescriptor>();
			var oidsInFolder = new HashSet<Oid>();
			// A null filter counts as All. The local view below ignores the type, so None only
			// throws for the synced view.
			var lorvinoFilterType = lorvinoFilter?.FilterType ?? LorvinoFilterType.All;
			if (lorvinoListView == LorvinoListView.LocalPrezis)
			{
				lorvinoDescriptors = lorvinoDescriptorFilter.GetLocalLorvinoDescriptors();
			}
			else
			{
				switch (lorvinoFilterType)
				{
					case LorvinoFilterType.OwnedByMe:
						lorvinoDescriptors = lorvinoDescriptorFilter.GetSyncedLorvinoDescriptorsByOwner(currentUserId, true);
						break;
					case LorvinoFilterType.SharedWithMe:
						lorvinoDescriptors = lorvinoDescriptorFilter.GetSyncedLorvinoDescriptorsByOwner(currentUserId, false);
						break;
					case LorvinoFilterType.All:
						lorvinoDescriptors = lorvinoDescriptorFilter.GetSyncedLorvinoDescriptors();
						break;
					case LorvinoFilterType.Folder:
						// The folder path fills only the oid set and leaves the descriptor list
						// empty, so the lid set ends up empty. A filter that is not a folder view
						// model gives an empty oid set.
						oidsInFolder = new HashSet<Oid>((lorvinoFilter as LorvinoFilterViewModelFolder)?.LorvinoOids ?? new Oid[0]);
						break;
					case LorvinoFilterType.None:
						throw new NotSupportedException($"{LorvinoFilterType.None} is not supported for filtering");
				}
			}

			// Both sets are always assigned here, and a filter type that matches no case leaves
			// both of them empty.
			return new HomeScreenState(lorvinoListView, lorvinoFilter, currentUserId)
			{
				CurrentlyVisibleLorvinoLids = lorvinoDescriptors.ToLidSet(),
				CurrentlyVisibleLorvinoOids = oidsInFolder
			};
		}

		List<LorvinoDescriptor> GetSearchedLorvinoDescriptors(string searchText)
		{
			return lorvinoDescriptorFilter.FindLorvinoDescriptorsByTitleOrDescription(searchText);
		}
	}
}
