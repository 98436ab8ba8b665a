/*
 * Lorvino card view model with fixed values. It owns a descriptor created once with a fresh random
 * Lid and Public privacy, and every other member returns a constant. Setters accept values and
 * drop them, so bindings can write without changing anything. Fade methods complete at once, and
 * the remaining methods do nothing.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;


namespace JalleRio.Windows.Core.ViewModels
{
    public class InAppMessagingLorvinoCardViewModel : ILorvinoCardViewModel
    {
        private readonly LorvinoDescriptor lorvinoDescriptor;

        public InAppMessagingLorvinoCardViewModel()
        {
            // Guid format N gives 32 hex digits without hyphens. Each instance gets its own Lid.
            this.lorvinoDescriptor = new LorvinoDescriptor()
            {
                Lid = Lid.Create(Guid.NewGuid().ToString("N")),
                PrivacyLevel = DesktopPrivacyLevel.Public,
            };
        }

        /// <summary>
        /// Every read returns the same descriptor built in the constructor.
        /// </summary>
        public LorvinoDescriptor LorvinoDescriptor
        {
            get
            {
                return this.lorvinoDescriptor;
            }
            set
            {
                // do not allow change !!! avoid db/xaml errors
            }
        }

        public void Dispose()
        {
        }

        public Task StartFadeTransitionAsync()
        {
            // Task.Delay(0) returns an already completed task, so an awaiting caller continues
            // without waiting.
            return Task.Delay(0);
        }

        public Task FinishFadeTransitionAsync()
        {
            return Task.Delay(0);
        }
      
        public void ResetFadeTransition()
        {
        }

        public bool IsVisible
        {
            // IsVisible reads true, while IsSelected, IsTitleEdit and the other flag properties
            // read false.
            get => true;
            set { }
        }

        public bool IsRealLorvinoCard => false;

        public string AutomationId => "InAppMessagingLorvinoCard";


        public FunctionalityProgressState ExportState
        {
            get => FunctionalityProgressState.None;
            set { }
        }

        public FunctionalityProgressState ImportState
        {
            get => FunctionalityProgressState.None;
            set { }
        }

        public bool IsDiscoverableLabelVisible => false;

        public bool IsDisplayingSuccessAnimation
        {
            get => false;
            set { }
        }

        public bool IsDownloaded => true;

        public bool IsEditorOpened => false;

        public bool IsMoveToSyncedEnabled
        {
            get => false;
            set { }
        }

        public bool IsOlderVersionDownloaded => false;

        public bool IsPresentable => false;

        public bool IsPresentationInProgress
        {
            get => false;
            set { }
        }

        public bool IsPrivacyEditable => false;

        public bool IsPrivacyEnabled => false;

        public bool IsRenamedCloseByPressingEnter
        {
            get => false;
            set { }
        }

        public bool IsSelected
        {
            get => false;
            set { }
        }

        public bool IsTitleEdit
        {
            get => false;
            set { }
        }

        /// <summary>
        /// The smallest DateTime value, which sorts before any real modification time.
        /// </summary>
        public DateTime LastModifiedAt => DateTime.MinValue;

        public Uri PresenterAvatarUri
        {
            get => null;
            set { }
        }

        public string PresenterName
        {
            // Returns an empty string rather than null, unlike the Uri properties, which return
            // null.
            get => String.Empty;
            set { }
        }

        public Uri LorvinoCardThumbnailUri
        {
            get => null;
            set { }
        }

        public double ProgressPercentage
        {
            get => 0;
            set { }
        }

        /// <summary>
        /// Sync action, result and status are all None, so the card never shows sync progress.
        /// </summary>
        public SyncAction SyncAction => SyncAction.None;

        public SyncResult SyncResult => SyncResult.None;

        public SyncStatus SyncStatus => SyncStatus.None;

        public string Title
        {
            // Reads the descriptor's Title, which the constructor does not set.
            get => this.lorvinoDescriptor.Title;

            set
            {
                //so far user cannot change such a lorvino's.
            }
        }

        public void SetContextMenuVisible(bool visible)
        {
        }

        public void UpdateLocalizedTexts() { }
    }
}
