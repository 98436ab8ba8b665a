using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace NorbeTia.ViewModels.Interfaces
{
    public interface ICoreShareDialogViewModel : IDialogViewModelBaseWithResult<ShareDialogResult>
    {
        /// <summary>
        /// Selected values hold the user's choice; the Applied values are kept as separate
        /// properties next to them.
        /// </summary>
        bool SelectedCopyright { get; set; }
        OnlinePrivacyLevels SelectedOnlinePrivacy { get; set; }
        OnlinePrivacyLevels AppliedOnlinePrivacyLevel { get; set; }
        bool AppliedCopyright { get; set; }
        bool InitializingSharingDialog { get; }
        Uri CopyLink { get; set; }
        LorvinoDescriptor LorvinoDescriptor { get; set; }
        /// <summary>
        /// Opens on the Share section unless another section is given.
        /// </summary>
        Task<bool> InitializeShareDialog(LorvinoDescriptor lorvinoDescriptor, bool showInEditorWindow,
            ShareSection section = ShareSection.Share);
        void CopyLorvinoLink(bool isTriggeredByClickingButton);
        Task ApplyNewPrivacyAndCopyright(OnlinePrivacyLevels newPrivacy, bool newCopyright);
        Task ToggleCopyright();
        /// <summary>
        /// An int here, while the collaborator list uses a UserId.
        /// </summary>
        int CurrentUserId { get; }
        bool IsPrivacyDownloaded { get; }
    }
}
