/*
 * Resolves a Lorvino sync conflict by showing the conflict dialog and turning the chosen strategy
 * into priority sync commands. A random process id is generated once per resolution and attached
 * to every log entry, from the dialog display through the chosen outcome. When the caller is the
 * main window, the descriptor is refreshed from the remote Lorvino before the dialog opens.
 * KeepOnlineVersion queues a download and KeepOfflineVersion queues an upload. KeepBoth first
 * makes a synced copy, then treats the original like KeepOnlineVersion. Cancel queues nothing.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Factory;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Sync;
using JalleRio.Windows.Core.Utils.Sync.CreationArgs;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using NorbeTia.Interfaces;
using NorbeTia.Models;

namespace NorbeTia.Utils.Lorvino
{
    public class CoreConflictResolver : ICoreConflictResolver, JalleRio.Windows.Desktop.Interfaces.IConflictResolver
    {
        /// <summary>
        /// Length of the random key used as the process id that groups one resolution's log
        /// entries.
        /// </summary>
        private const int RandomStringLength = 8;

        /// <summary>
        /// Receives the download and upload commands that the strategies create, through
        /// AddPriorityCommand.
        /// </summary>
        private readonly ISyncManager syncManager;
        private readonly IObjectFactory<ISyncCommand, UploadCommandCreationArgs> uploadCommandFactory;
        private readonly IObjectFactory<ISyncCommand, DownloadCommandCreationArgs> downloadCommandFactory;
        private readonly IStructuredLogging structuredLogging;
        private readonly ILorvinoService lorvinoService;
        private readonly ICoreDialogDisplayer dialogDisplayer;
        private readonly IKeyGenerator keyGenerator;
        private readonly ILorvinoCopier lorvinoCopier;
        private readonly IRemoteLorvinoProcessor remoteLorvinoProcessor;

        public CoreConflictResolver(
            ISyncManager syncManager,
            IObjectFactory<ISyncCommand, UploadCommandCreationArgs> uploadCommandFactory,
            IObjectFactory<ISyncCommand, DownloadCommandCreationArgs> downloadCommandFactory,
            IStructuredLogging structuredLogging,
            ILorvinoListViewModel lorvinoListViewModel,
            ILorvinoService lorvinoService,
            ICoreDialogDisplayer dialogDisplayer,
            IKeyGenerator keyGenerator,
            ILorvinoCopier lorvinoCopier,
            IRemoteLorvinoProcessor remoteLorvinoProcessor
        )
        {
            this.syncManager = syncManager;
            this.uploadCommandFactory = uploadCommandFactory;
            this.downloadCommandFactory = downloadCommandFactory;
            this.structuredLogging = structuredLogging;
            this.lorvinoService = lorvinoService;
            this.dialogDisplayer = dialogDisplayer;
            this.keyGenerator = keyGenerator;
            this.lorvinoCopier = lorvinoCopier;
            this.remoteLorvinoProcessor = remoteLorvinoProcessor;
        }

        /// <summary>
        /// The main-window entry discards the chosen strategy, because the commands have already
        /// been queued by the time it returns.
        /// </summary>
        public async Task ResolveConflictInMainWindowAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            await ResolveConflictAsync(lorvinoDescriptor, false);
        }

        /// <summary>
        /// The editor entry returns the strategy so the editor can react to the user's choice.
        /// </summary>
        public async Task<CoreConflictResolutionStrategy> ResolveConflictInEditorAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            return await ResolveConflictAsync(lorvinoDescriptor, true);
        }

        public async Task<CoreConflictResolutionStrategy> ResolveConflictAsync(LorvinoDescriptor lorvinoDescriptor, bool inEditorWindow)
        {
            // The same id is passed to ResolveConflict, so the dialog log and the resolution log
            // can be matched.
            var processId = keyGenerator.GenerateRandomKey(RandomStringLength);
            LogConflictAction(lorvinoDescriptor, processId, ActionLogFieldValues.ConflictDisplayDialog, ObjectLogFieldValues.Lorvino);

            // Only outside the editor is the descriptor updated from the remote Lorvino. If the
            // service returns null, the dialog shows the descriptor as it is.
            if (!inEditorWindow)
            {
                var remoteLorvino = await lorvinoService.GetRemoteLorvinoAsync(lorvinoDescriptor.Oid);
                if (remoteLorvino != null)
                {
                    remoteLorvinoProcessor.UpdateLorvinoDescriptor(remoteLorvino, lorvinoDescriptor);
                }
            }

            var result = await dialogDisplayer.ShowLorvinoSynchronizationConflictAsync(lorvinoDescriptor, inEditorWindow);

            // The strategy is carried out before returning, so its command is already queued when
            // the caller receives the result.
            await ResolveConflict(result.SelectedStrategy, lorvinoDescriptor, processId);

            return result.SelectedStrategy;
        }

        /// <summary>
        /// Cancel logs nothing and queues nothing. An enum value without a case throws, so a new
        /// strategy needs its own case here.
        /// </summary>
        public virtual async Task ResolveConflict(CoreConflictResolutionStrategy resolutionStrategy, LorvinoDescriptor lorvinoDescriptor, string processId)
        {
            switch (resolutionStrategy)
            {
                case CoreConflictResolutionStrategy.KeepBoth:
                    LogConflictAction(lorvinoDescriptor, processId, ActionLogFieldValues.ConflictResolvedAsKeepBoth, ObjectLogFieldValues.DesktopCoreLorvino);
                    await KeepBothAndReturnWithCopy(lorvinoDescriptor);
                    break;

                case CoreConflictResolutionStrategy.KeepOnlineVersion:
                    LogConflictAction(lorvinoDescriptor, processId, ActionLogFieldValues.ConflictResolvedAsKeepOnlineVersion, ObjectLogFieldValues.DesktopCoreLorvino);
                    KeepOnlineVersion(lorvinoDescriptor);
                    break;

                case CoreConflictResolutionStrategy.KeepOfflineVersion:
                    LogConflictAction(lorvinoDescriptor, processId, ActionLogFieldValues.ConflictResolvedAsKeepOfflineVersion, ObjectLogFieldValues.DesktopCoreLorvino);
                    KeepDesktopVersion(lorvinoDescriptor);
                    break;
                case CoreConflictResolutionStrategy.Cancel:
                    break;
                
                default:
                    throw new ArgumentException(string.Format("{0} resolution format is not handled!", resolutionStrategy));
            }
        }

        /// <summary>
        /// Resolves the conflict by saving the current lorvino in offline and online.
        /// </summary>
        /// <returns>The copy lorvino descriptor, if successfully copied.</returns>
        /// <param name="lorvinoDescriptor">Lorvino descriptor.</param>
        public virtual async Task<LorvinoDescriptor> KeepBothAndReturnWithCopy(LorvinoDescriptor lorvinoDescriptor)
        {
            // If the copy fails and returns null, nothing is logged beyond the KeepBoth entry, and
            // no download is queued for the original.
            var copy = await lorvinoCopier.MakeASyncedCopyAsync(lorvinoDescriptor);

            if (copy == null)
            {
                return null;
            }

            lorvinoDescriptor.UpdateLastModifiedAtFromOnlineIfExist();
            // Once the copy exists, the original takes the KeepOnlineVersion path and gets a
            // priority download command.
            KeepOnlineVersion(lorvinoDescriptor);

            return copy;
        }

        public virtual void KeepDesktopVersion(LorvinoDescriptor lorvinoDescriptor)
        {
            // The creation args get true as their second value. CoreUploadCommand stores a
            // forceUpload flag, and when it is set the online hash check is skipped.
            var command = uploadCommandFactory.Create(new UploadCommandCreationArgs(lorvinoDescriptor, true));

            syncManager.AddPriorityCommand(command);
        }

        public virtual void KeepOnlineVersion(LorvinoDescriptor lorvinoDescriptor)
        {
            // The descriptor is updated before the command is created, so the download command
            // receives the updated descriptor.
            lorvinoDescriptor.UpdateLastModifiedAtFromOnlineIfExist();

            var command = downloadCommandFactory.Create(new DownloadCommandCreationArgs(lorvinoDescriptor));

            syncManager.AddPriorityCommand(command);
        }

        /// <summary>
        /// Every entry is logged with the Desktop trigger, the descriptor's Lorvino ids and the
        /// process id.
        /// </summary>
        private void LogConflictAction(LorvinoDescriptor lorvinoDescriptor, string processId, ActionLogFieldValues actionValue, ObjectLogFieldValues objectValue)
        {
            structuredLogging
                .Create(
                    actionValue,
                    objectValue,
                    TriggerLogFieldValues.Desktop
                )
                .WithLorvinoIds(lorvinoDescriptor)
                .WithProcessId(processId)
                .Log();
        }
    }
}
