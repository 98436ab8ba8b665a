/*
 * Holds the folder ids a dialog asks to add and to remove; null sets become empty lists, and
 * IsUpdateNeeded is true when either set has an entry.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    using JalleRio.Windows.Core.Models.Lorvino;
    using System.Collections.Generic;
    using System.Linq;

    public class AddLorvinoToFolderDialogResult : DialogResult
    {
        public AddLorvinoToFolderDialogResult(IEnumerable<Fid> folderIdsToAdd, IEnumerable<Fid> folderIdsToRemove)
        {
            this.FolderIdsToAdd = folderIdsToAdd ?? new List<Fid>();
            this.FolderIdsToRemove = folderIdsToRemove ?? new List<Fid>();
        }

        /// <summary>
        /// Gives a result with both sets empty, so IsUpdateNeeded is false.
        /// </summary>
        public AddLorvinoToFolderDialogResult()
            : this(null, null)
        {
        }

        public bool IsUpdateNeeded => this.FolderIdsToAdd.Any() || this.FolderIdsToRemove.Any();

        public IEnumerable<Fid> FolderIdsToAdd { get; }

        public IEnumerable<Fid> FolderIdsToRemove { get; }
    }
}
