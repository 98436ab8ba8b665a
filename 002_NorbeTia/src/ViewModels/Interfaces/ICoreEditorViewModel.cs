using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace NorbeTia.ViewModels.Interfaces
{
    public interface ICoreEditorViewModel : IEditorViewModel
    {
        void SaveLorvinoIfNeeded();

        void ReloadEditor();

        void StartRemotePresentation();

        void NotifyOtherEditorsAboutChanges();

        void ShowCoeditOfflineSidebar();

        void ShowCoeditConflictSidebar();

        void HideCoeditNotificationSidebar();

        System.Threading.Tasks.Task DiscardLocalChangesOfCoeditLorvinoAsync();
    }
}
