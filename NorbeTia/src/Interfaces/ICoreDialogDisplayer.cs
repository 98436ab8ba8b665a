/*
 * Extends the platform dialog displayer with this application's dialogs: sync conflicts, lack of
 * disk space for migration, license expiry, pez files opened without login, presenting, online
 * media conversion, pez export and import failures and conflicts, and feedback. Most methods are
 * asynchronous and return a result type specific to their dialog. ShowPresentDialogInEditor and
 * ShowInsertMediaWithConversionAllowedQuestion return their result synchronously.
 */
using System;
using System.Threading.Tasks;
using NorbeTia.Models.Dialog;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models;

namespace NorbeTia.Interfaces
{
    public interface ICoreDialogDisplayer : IDialogDisplayer, IDisposable
    {
        /// <summary>
        /// The returned result extends DialogResult with the SelectedStrategy the user picked.
        /// </summary>
        Task<CoreConflictResolutionResult> ShowLorvinoSynchronizationConflictAsync(LorvinoDescriptor lorvinoDescriptor,
            bool showInLorvinoDialog);

        Task<DialogResult> ShowMigrationFailedInsufficientDiskSpaceAsync();

        Task ShowLicenseExpirationDialogAsync(UserAccount userAccount);

        Task<DialogResult> ShowTryingToOpenOrImportPezFileWithoutHavingLoggedIn();

        Task<PresentDialogResult> ShowPresentDialogInMainWindowAsync(LorvinoDescriptor lorvinoDescriptor);

        PresentDialogResult ShowPresentDialogInEditor(LorvinoDescriptor lorvinoDescriptor, bool fromShare);

        AllowOnlineMediaConversionResult ShowInsertMediaWithConversionAllowedQuestion(Lid lid);

        Task<PezExportFailureDialogResult> ShowPezExportFailureAsync(PezFileCreationError error);

        Task<PezImportFailureDialogResult> ShowPezImportFailureAsync(PezFileImportError error);

        Task<PezImportConflictDialogResult> ShowPezImportConflictAsync(Uri thumbnailUri);

        Task<DialogResult> ShowFeedbackDialogAsync();
    }
}
