/*
 * Represents one folder in the filter list that can be renamed in place. The constructor copies
 * the folder's name, id, sharing flags and Oid array. Update later refreshes the name, id and
 * array from a new IFolder and returns the same instance. Rename state lives in IsRenaming, which
 * also drives IsFocused, while PreviousName lets RevertRename restore a name. Finishing a rename
 * and logging an Escape close are handed to the parent list.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels.Filter
{
    public class LorvinoFilterViewModelFolder : LorvinoFolderViewModel, ILorvinoFilterViewModel, IRenamable
    {
        /// <summary>
        /// Fixed for every instance, since this class only ever stands for a folder.
        /// </summary>
        public LorvinoFilterType FilterType { get; } = LorvinoFilterType.Folder;

        private readonly ILorvinoFilterListViewModel parent;

        private Oid[] lorvinoOids;

        private bool isRenaming;

        private bool isFocused;

        private string previousName;

        public LorvinoFilterViewModelFolder(ILorvinoFilterListViewModel parent, IFolder folder, bool isRenaming)
            : base(folder.Name, folder.Fid, folder.IsShared, folder.IsOwnedByMe)
        {
            this.parent = parent;
            this.isRenaming = isRenaming;
            // The array is kept by reference, so LorvinoCount reads straight from it; a null Oids
            // makes LorvinoCount throw.
            this.lorvinoOids = folder.Oids;
            this.isFocused = isRenaming;
            // Starts as the folder's current name and changes only through the PreviousName
            // setter, so RevertRename restores that value.
            this.previousName = folder.Name;
        }

        public Oid[] LorvinoOids
        {
            get { return lorvinoOids; }
            set
            {
                // The comparison is by reference, so a new array holding the same Oids still
                // raises the LorvinoCount change, while an array changed in place does not.
                if (value != this.lorvinoOids)
                {
                    this.lorvinoOids = value;
                    NotifyOfPropertyChange(() => LorvinoCount);
                }
            }
        }

        /// <summary>
        /// Returned as text for display; for example, three Oids give "3".
        /// </summary>
        public string LorvinoCount => lorvinoOids.Length.ToString();

        public bool IsRenaming
        {
            get { return isRenaming; }
            set
            {
                if (this.isRenaming != value)
                {
                    this.isRenaming = value;
                    // Focus follows rename mode, and since IsFocused has a private
                    // setter this is the only path that changes it after construction.
                    this.IsFocused = value;
                    NotifyOfPropertyChange(nameof(IsRenaming));                    
                }
            }
        }

        public bool IsFocused
        {
            get { return isFocused; }
            private set
            {
                if (this.isFocused != value)
                {
                    this.isFocused = value;
                    NotifyOfPropertyChange(nameof(IsFocused));
                }
            }
        }

        public string PreviousName
        {
            get { return previousName; }
            set
            {
                if(previousName != value)
                {
                    previousName = value;
                    NotifyOfPropertyChange(nameof(PreviousName));
                }
            }
        }

        public bool IsRenamedCloseByPressingEnter { get; set; }

        /// <summary>
        /// Returns this instance rather than a new one, so the caller can keep the same object in
        /// its list.
        /// </summary>
        public ILorvinoFilterViewModel Update(IFolder folder)
        {
            Name = folder.Name;
            Fid = folder.Fid;
            LorvinoOids = folder.Oids;
            return this;
        }

        public void RevertRename()
        {
            // Only the name goes back; IsRenaming and IsFocused are left as they are.
            Name = PreviousName;
        }

        public async Task FinishRenameSelectedFolderAsync()
        {
            await this.parent.FinishRenameSelectedFolderAsync();
        }

        public void LogRenameClosedByPressingEscape()
        {
            this.parent.LogRenameClosedByPressingEscape();
        }
    }
}
