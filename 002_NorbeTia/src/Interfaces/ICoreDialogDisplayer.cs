using System;
using System.Threading.Tasks;
using NorbeTia.Models.Dialog;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Common.Services.Models;

namespace NorbeTia.Interfaces
{
    public interface ICoreDialogDisplayer : IDialogDisplayer, IDisposable
    {
        Task<CoreConflictResolutionResult> ShowLorvinoSynchronizationConflictAsync(LorvinoDescriptor lorvinoDescriptor,
            bool showInLorvinoDialog);

        Task<DialogResult> ShowMigrationFailedInsufficientDiskSpaceAsync();

        Task ShowLicenseExpirationDialogAsync(UserAccount userAccount);

        Task<DialogResult> ShowTryingToOpenOrImportPezFileWithoutHavingLoggedIn();
    }
}
