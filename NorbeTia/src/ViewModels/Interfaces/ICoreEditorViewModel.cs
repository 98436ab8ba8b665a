/*
 * CEF editor view model that is also observable as a stream of LorvinoOpeningMode values. It adds
 * saving when needed, reloading, remote presenting, notifying other editors of changes, showing
 * and hiding the coedit sidebars, and discarding local coedit changes.
 */
using System;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace NorbeTia.ViewModels.Interfaces
{
    public interface ICoreEditorViewModel : ICefEditorViewModel, IObservable<LorvinoOpeningMode>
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
