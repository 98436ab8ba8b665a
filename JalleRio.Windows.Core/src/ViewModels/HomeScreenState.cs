/*
 * Holds the home screen's view state: the list shown, the active filter or search text, the owner,
 * and the identifiers of currently visible items. From these it derives where a newly created item
 * is placed and which folder is selected. The first constructor builds a filtered list view, and
 * the string constructor builds a search state.
 */
using System;
using System.Collections.Generic;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Filter;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels
{
	public class HomeScreenState
	{
		public HomeScreenState(LorvinoListView lorvinoListView, ILorvinoFilterViewModel lorvinoFilter, UserId ownerId)
		{
			LorvinoListView = lorvinoListView;
			LorvinoFilter = lorvinoFilter;
			OwnerId = ownerId;
			CurrentlyVisibleLorvinoLids = new HashSet<Lid>();
			CurrentlyVisibleLorvinoOids = new HashSet<Oid>();
		}

		/// <summary>
		/// Search state has no filter and no owner, so LorvinoFilterType falls back to All and Fid
		/// is null.
		/// </summary>
		public HomeScreenState(string searchText)
		{
			LorvinoListView = LorvinoListView.Search;
			SearchText = searchText;
			CurrentlyVisibleLorvinoLids = new HashSet<Lid>();
			CurrentlyVisibleLorvinoOids = new HashSet<Oid>();
		}

		public LorvinoListView LorvinoListView { get; private set; }
		public ILorvinoFilterViewModel LorvinoFilter { get; private set; }

		public LorvinoFilterType LorvinoFilterType => LorvinoFilter?.FilterType ?? LorvinoFilterType.All;

		public LorvinoCreationPlacement LorvinoCreationPlacement
		{
			get
			{
				// Search is checked before the switch, so a search state always places new items
				// as Synced even though its filter type is All.
				if (LorvinoListView == LorvinoListView.Search)
					return LorvinoCreationPlacement.Synced;

				switch (LorvinoFilterType)
				{
					// For example, an All filter on the SyncedPrezis view gives Synced, and an All
					// filter on any other view gives Local.
					case LorvinoFilterType.All:
						return LorvinoListView == LorvinoListView.SyncedPrezis
							? LorvinoCreationPlacement.Synced
							: LorvinoCreationPlacement.Local;
					case LorvinoFilterType.Folder:
						return LorvinoCreationPlacement.Folder;
					case LorvinoFilterType.OwnedByMe:
					case LorvinoFilterType.SharedWithMe:
						return LorvinoCreationPlacement.Synced;
					default:
						// A filter type with no case here makes this getter throw.
						throw new NotSupportedException();
				}
			}
		}

		public bool IsSearching => LorvinoListView == LorvinoListView.Search;

		public string SearchText { get; private set; }

		public UserId OwnerId { get; private set; }

		public Fid Fid => (LorvinoFilter as LorvinoFilterViewModelFolder)?.Fid;

		/// <summary>
		/// Sums both sets, so 3 Lids and 2 Oids give 5.
		/// </summary>
		public int CurrentlyVisibleLorvinoCount => CurrentlyVisibleLorvinoLids.Count + CurrentlyVisibleLorvinoOids.Count;

		public HashSet<Lid> CurrentlyVisibleLorvinoLids { get; set; }
		public HashSet<Oid> CurrentlyVisibleLorvinoOids { get; set; }
	}
}
