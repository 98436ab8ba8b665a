/*
 * Supplies a fixed storage root folder name through IStorageIdentifierProvider, with no inputs or
 * state.
 */
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;

namespace NorbeTia.Utils
{
    public class StorageIdentifierProvider : IStorageIdentifierProvider
    {
        public string RootFolderName
        {
            get
            {
                return "Lorvino";
            }
        }
    }
}
