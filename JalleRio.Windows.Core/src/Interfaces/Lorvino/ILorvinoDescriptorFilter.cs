/*
 * Queries the known LorvinoDescriptors. It offers single lookups by Oid or Lid, lists of synced,
 * local and downloadable ones, text searches, filtering by owner, visibility checks against a
 * HomeScreenState, and an unsynced count.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.ViewModels;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface ILorvinoDescriptorFilter
    {
        LorvinoDescriptor GetLorvinoDescriptorByOid(Oid oid);

        LorvinoDescriptor GetLorvinoDescriptorByLid(Lid lid);

        List<LorvinoDescriptor> GetSyncedLorvinoDescriptors();

        List<LorvinoDescriptor> GetDownloadableLorvinoDescriptors();

        List<LorvinoDescriptor> FindLorvinoDescriptorsByTitleOrDescription(string searchText);

        /// <summary>
        /// Returns an IEnumerable rather than a List, unlike the other searches, so callers should
        /// not assume indexing or a materialized collection.
        /// </summary>
        IEnumerable<LorvinoDescriptor> FindLorvinoDescriptorsByTitleStartWith(string titleStartWith);

        List<LorvinoDescriptor> GetSyncedLorvinoDescriptorsByOwner(UserId ownerId, bool isOwned = true);

        bool IsLorvinoVisible(LorvinoDescriptor lorvinoDescriptor, HomeScreenState homeScreenState);

        int GetUnsyncedLorvinoCount();

        List<LorvinoDescriptor> GetLocalLorvinoDescriptors();
    }
}
