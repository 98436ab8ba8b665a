/*
 * Lorvino list views: SyncedPrezis, LocalPrezis, or Search.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum LorvinoListView
    {
        SyncedPrezis,

        LocalPrezis,

        Search
    }
}
