using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Models.Lorvino
{
    using JalleRio.Windows.Core.Models.Enums;
    using JalleRio.Windows.Core.Models.Sync;

    /// <summary>
    /// Most flags read through LorvinoCardViewModel or LorvinoDescriptor on every access. Both
    /// must be set before those flags are read, and their values may differ between reads.
    /// </summary>
    public class OpenLorvinoArgs
    {
        public bool IsOnline { get; set; }
        public bool IsOlderVersionDownloaded => this.LorvinoCardViewModel.IsOlderVersionDownloaded;
        public bool CanEdit => LorvinoDescriptor.CanEdit;

        public SyncAction SyncAction => LorvinoCardViewModel.SyncAction;

        /// <summary>
        /// Stored here, unlike SyncAction, which is read live from the card.
        /// </summary>
        public SyncAction NextSyncAction { get; set; }
        public SyncStatus SyncStatus => LorvinoCardViewModel.SyncStatus;
        /// <summary>
        /// None when the arguments carry no card, as for an editor that downloads again.
        /// </summary>
        public SyncResult SyncResult => LorvinoCardViewModel?.SyncResult ?? SyncResult.None;
        public bool IsNotDownloaded => !LorvinoCardViewModel.IsDownloaded;
        public bool IsPresentable => LorvinoCardViewModel.IsPresentable;

        public IEditorViewModel EditorViewModel { get; set; }
        public LorvinoDescriptor LorvinoDescriptor { get; set; }
        public ILorvinoCardViewModel LorvinoCardViewModel { get; set; }

        public LorvinoOpeningMode OpeningMode { get; set; }
        public string ConflictResolutionProcessId { get; set; }
    }
}
