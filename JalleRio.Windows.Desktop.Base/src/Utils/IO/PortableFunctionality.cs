/*
 * Runs the portable export of a descriptor from start to finish. ExportToPortableAsync gathers
 * target platforms and a folder through dialogs, then calls ExportToPortable. ExportToPortable
 * drives the file manager while writing progress into the status view model for the descriptor's
 * Lid. HandleExportToPortableResult then logs the outcome and uses scheduler timers to move that
 * view model through success states and open Explorer, or shows an error dialog. A missing asset
 * leads to HandleAssetNotFoundError, which can call ExportToPortable again with missing contents
 * ignored, or open the descriptor for editing.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.Utils.Logging;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;

namespace JalleRio.Windows.Desktop.Utils.IO
{
    /// <summary>
    /// Exported as a shared part, so the container hands out one instance to every importer.
    /// </summary>
    [Export(typeof (IPortableFunctionality))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PortableFunctionality : LoggingFunctionalityBase, IPortableFunctionality
    {
        private readonly IPortableFileManager portableFileManager;
        private readonly IExportLoggingHelper exportLoggingHelper;
        private readonly I18n i18n;
        private readonly IViewManager viewManager;
        private readonly IDialogDisplayer dialogDisplayer;
        private readonly IUriNavigator uriNavigator;
        private readonly ILorvinoOpener lorvinoOpener;
        private readonly ILorvinoStatusViewModelGetter<IExportStatusViewModel, Lid> exportStatusViewModelGetter;
        private readonly IStructuredLogging structuredLogging;
        private readonly ISchedulerHelper schedulerHelper;

        public PortableFunctionality(
            IPortableFileManager portableFileManager,
            IExportLoggingHelper exportLoggingHelper, 
            I18n i18n,
            IViewManager viewManager,
            IDialogDisplayer dialogDisplayer,
            IUriNavigator uriNavigator,
            ILorvinoOpener lorvinoOpener,
            ILorvinoStatusViewModelGetter<IExportStatusViewModel, Lid> exportStatusViewModelGetter,
            IStructuredLogging structuredLogging,
            ISchedulerHelper schedulerHelper
        ) : base(structuredLogging)
        {
            this.portableFileManager = portableFileManager;
            this.exportLoggingHelper = exportLoggingHelper;
            this.i18n = i18n;
            this.viewManager = viewManager;
            this.dialogDisplayer = dialogDisplayer;
            this.uriNavigator = uriNavigator;
            this.lorvinoOpener = lorvinoOpener;
            this.exportStatusViewModelGetter = exportStatusViewModelGetter;
            this.structuredLogging = structuredLogging;
            this.schedulerHelper = schedulerHelper;
        }

        /// <summary>
        /// Portable export is reported as available unconditionally.
        /// </summary>
        public bool IsAvailable => true;
        public void LogSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor)
        {
            structuredLogging.LogUserClicksOnContextMenu(LorvinoFeatureName.PortableExport, lorvinoDescriptor);
        }

        /// <summary>
        /// Logs Started first. Each exit taken when the user backs out logs Cancelled, so every
        /// started run gets a closing log entry.
        /// </summary>
        public async Task ExportToPortableAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            exportLoggingHelper.LogExportProcess(ExportType.Portable, StatusLogFieldValues.Started, lorvinoDescriptor);

            var exportPresentationDialogResult = await dialogDisplayer.ShowExportPresentationDialogAsync(lorvinoDescriptor);

            if (!exportPresentationDialogResult.IsAnyOptionSelected)
            {
                exportLoggingHelper.LogExportProcess(ExportType.Portable, StatusLogFieldValues.Cancelled, lorvinoDescriptor);
                return;
            }

            // The flags start empty and are OR-ed together, so choosing both platforms yields Mac
            // | Win.
            PortableTargetType targetTypes = 0;

            if (exportPresentationDialogResult.IsMacSelected)
            {
                targetTypes |= PortableTargetType.Mac;
            }

            if (exportPresentationDialogResult.IsWindowsSelected)
            {
                targetTypes |= PortableTargetType.Win;
            }

            exportLoggingHelper.LogExportPortablePlatformChoosen(targetTypes, lorvinoDescriptor);

            // No initial folder is passed; a null, empty or whitespace result is treated as the
            // user cancelling.
            var selectedFolder = viewManager.PromptUserFolderSelection(null, i18n.ExportPresentationFolderSelectionDescription.Value);

            if (string.IsNullOrWhiteSpace(selectedFolder))
            {
                exportLoggingHelper.LogExportProcess(ExportType.Portable, StatusLogFieldValues.Cancelled, lorvinoDescriptor);
                return;
            }

            exportLoggingHelper.LogExportFileNameChoosen(ExportType.Portable, selectedFolder, lorvinoDescriptor);

            // The first attempt passes false for ignoreMissingContents; only the asset-not-found
            // retry passes true.
            await ExportToPortable(lorvinoDescriptor, targetTypes, selectedFolder, false);

        }

        /// <summary>
        /// Resets the status view model before creating the files, so a success animation left from
        /// an earlier run is cleared and the card shows progress.
        /// </summary>
        public virtual async Task ExportToPortable(LorvinoDescriptor lorvinoDescriptor, PortableTargetType targetTypes, string selectedFolder, bool ignoreMissingContents)
        {
            var statusVM = GetStatusViewModel(lorvinoDescriptor);

            statusVM.ExportState = FunctionalityProgressState.InProgress;
            statusVM.IsDisplayingSuccessAnimation = false;

            PortableCreationResult result;

            // The time measure wraps both the creation and the minimum wait; it is disposed before
            // the result is handled.
            using (var timeMeasure = schedulerHelper.StartTimeMeasure())
            {

                statusVM.ProgressPercentage = 0;

                // Prepare arguments for PEZ creation process
                var portablesCreationArgs = new PortablesCreationArgs(targetTypes, lorvinoDescriptor, selectedFolder, ignoreMissingContents, progress =>
                {
                    // The file manager reports progress through this callback, which writes it
                    // straight into the status view model.
                    statusVM.ProgressPercentage = progress;
                });
                result = await portableFileManager.CreatePortableFileAsync(portablesCreationArgs);

                // This is to make sure we display the progress for a minimum amount of time.
                await timeMeasure.EnsureTimePassed(LorvinoCardViewModel.MinimumExportElapsedTime);
            }

            // Result handling happens after the minimum display time, so the success timers start
            // only once progress has been visible long enough.
            await HandleExportToPortableResult(lorvinoDescriptor, targetTypes, selectedFolder, result);
        }

        /// <summary>
        /// Chooses what the user sees from result.Kind. Success is logged and followed by timed
        /// state changes. Canceled only resets the state. Every other kind is logged as a failure
        /// and then shown as an error dialog, or handed to the asset-not-found flow.
        /// </summary>
        public virtual async Task HandleExportToPortableResult(LorvinoDescriptor lorvinoDescriptor, PortableTargetType targetTypes, string selectedFolder, PortableCreationResult result)
        {
            var statusVM = GetStatusViewModel(lorvinoDescriptor);

            switch (result.Kind)
            {
                case PortableCreationResultKind.Success:
                {
                    exportLoggingHelper.LogExportProcess(ExportType.Portable, StatusLogFieldValues.Successful, lorvinoDescriptor);

                    // We make sure we navigate to the exported folder after the
                    // progress-animation has ended.
                    Observable
                        .Timer(LorvinoCardViewModel.ProgressAnimationDuration, schedulerHelper.TimerScheduler)
                        .Subscribe(_ =>
                        {
                            // Runs once one animation duration has passed. It marks the export
                            // succeeded at 100 percent and then asks Explorer to select the
                            // output, which waits its own delay.
                            statusVM.ExportState = FunctionalityProgressState.Succeeded;
                            statusVM.ProgressPercentage = 100;
                            TrySelectExportedFileInExplorer(result.FilePaths);
                        });

                    // We make sure we animate back to completion, when
                    // the card's status-zone has been hidden.
                    Observable
                        .Timer(
                            LorvinoCardViewModel.ProgressAnimationDuration +
                            LorvinoCardViewModel.ProgressAnimationDuration,
                            schedulerHelper.TimerScheduler
                        )
                        .Subscribe(__ =>
                        {
                            // Runs at twice the animation duration, after the first timer. It
                            // returns the card to the None state and turns on the success
                            // animation.
                            statusVM.ExportState = FunctionalityProgressState.None;
                            statusVM.IsDisplayingSuccessAnimation = true;
                        });
                }
                    break;
                // A cancelled creation gets a log entry and a state reset, with no dialog.
                case PortableCreationResultKind.Canceled:
                    exportLoggingHelper.LogExportProcess(ExportType.Portable, StatusLogFieldValues.Cancelled, lorvinoDescriptor);
                    statusVM.ExportState = FunctionalityProgressState.None;
                    break;
                default:
                    {
                        // The failure log carries the result kind's name as the reason, together
                        // with any captured exception.
                        exportLoggingHelper.LogExportProcessFailed(ExportType.Portable, lorvinoDescriptor, result.Kind.ToString(), result.Exception);
                        statusVM.ExportState = FunctionalityProgressState.None;

                        // We handle asset-not-found errors in a special way, since it
                        // potentially needs special user-interaction that must be handled
                        // in other code-paths.
                        if (result.Kind == PortableCreationResultKind.AssetNotFoundInRepo)
                        {
                            // Returning here skips the generic error dialog below, so only the
                            // asset-not-found dialog appears.
                            await HandleAssetNotFoundError(lorvinoDescriptor, targetTypes, selectedFolder);
                            return;
                        }

                        // Access-denied and no-space failures get their own text; every other kind
                        // gets the unknown-error message and title.
                        var (errorMessage, errorTitle) = result.Kind switch
                        {
                            PortableCreationResultKind.AccessDenied => (i18n.PezExportNoPermissionToWriteFileErrorMessage, i18n.PezExportChooseAnotherErrorTitle),
                            PortableCreationResultKind.NoAvailableSpace => (i18n.PezExportNotEnoughDiskSpaceErrorMessage, i18n.PezExportNotEnoughDiskSpaceErrorTitle),
                            _ => (i18n.PezExportUnkownErrorMessage, i18n.PezExportUnknownErrorTitle)
                        };

                        // Awaiting the dialog means the method completes only after the user
                        // dismisses it.
                        await dialogDisplayer
                            .ShowMessageBoxAsync(errorMessage, errorTitle)
                            .WithParent(WindowId.MainWindow)
                            .WithImage(CommonResources.DialogExportWarningIcon)
                            .WithDefaultButton(i18n.ExportingLorvinoFailedDialogDefaultButton);
                    }

                    break;
            }
        }

        /// <summary>
        /// The default button logs a new Started and reruns the export with missing contents
        /// ignored. The cancel button opens the descriptor for editing, but only when the user
        /// actually clicked it; closing the dialog any other way does nothing.
        /// </summary>
        private async Task HandleAssetNotFoundError(LorvinoDescriptor lorvinoDescriptor, PortableTargetType targetTypes, string selectedFolder)
        {
            var dialogResult = await dialogDisplayer.ShowMessageBoxAsync(
                    i18n.PezExportAssetNotFoundInRepoErrorMessage,
                    i18n.PezExportAssetNotFoundInRepoErrorTitle
                )
                .WithParent(WindowId.MainWindow)
                .WithImage(CommonResources.DialogExportWarningIcon)
                .WithCancelButton(i18n.ExportingLorvinoFailedDialogEditButton)
                .WithDefaultButton(i18n.ExportingLorvinoFailedDialogExportAnywayButton);

            if (dialogResult.IsDefaultSelected)
            {
                exportLoggingHelper.LogExportProcess(ExportType.Portable, StatusLogFieldValues.Started, lorvinoDescriptor);
                await ExportToPortable(lorvinoDescriptor, targetTypes, selectedFolder, true);
            }
            else if (dialogResult.IsCancelSelected && dialogResult.UserAction == MessageBoxUserAction.Button)
            {
                lorvinoOpener.OpenLorvinoDescriptor(lorvinoDescriptor);
            }
        }

        /// <summary>
        /// After the wait, it first tries to select all output paths in Explorer. If that fails, it
        /// falls back to the first path ending in "exe", then to the first ending in "zip".
        /// </summary>
        public virtual void TrySelectExportedFileInExplorer(System.Collections.Generic.IEnumerable<string> filePaths)
        {
            // We make sure the file explorer opens only when animation ended
            Observable
                .Timer(LorvinoCardViewModel.NavigateToFileExplorerWaitTime, schedulerHelper.TimerScheduler)
                .Subscribe(p =>
                {
                    // Open portable directory or parent folder of zip/exe
                    if (uriNavigator.TrySelectInExplorer(filePaths))
                    {
                        return;
                    }

                    // Select parent folder for exe
                    var fallbackFilePath = filePaths.FirstOrDefault(x => x.EndsWith("exe"));

                    // Select parent folder for zip
                    fallbackFilePath = fallbackFilePath ?? filePaths.FirstOrDefault(x => x.EndsWith("zip"));
                    // No fallback candidate was found, so nothing is selected.
                    if (string.IsNullOrEmpty(fallbackFilePath))
                    {
                        return;
                    }

                    uriNavigator.TrySelectInExplorer(fallbackFilePath);
                });
        }

        /// <summary>
        /// The status view model is looked up by the descriptor's Lid on every call rather than
        /// stored.
        /// </summary>
        private IExportStatusViewModel GetStatusViewModel(LorvinoDescriptor lorvinoDescriptor)
        {
            return exportStatusViewModelGetter.GetViewModel(lorvinoDescriptor.Lid);
        }
    }
}
