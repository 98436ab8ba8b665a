/*
 * Exports an item to a Pez file and drives that item's export status view model while the export
 * runs. ExportToPezAsync asks for a save path and logs the start, a cancel or the chosen name.
 * ExportToPez then starts fake progress, awaits the file creator for at least a minimum time and
 * passes the result to HandleExportSucceeded or HandleExportFailed. Each step fetches the status
 * view model anew by the item's Lid, and the running progress subscriptions are kept in one
 * dictionary keyed by that view model. On success, timers finish the progress and animation and
 * then select the file in the explorer; on failure, a dialog can rerun the export or open the
 * item.
 */
using NorbeTia.Interfaces;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Caliburn.Micro;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;

namespace NorbeTia.Utils.IO
{

    public class PezFileExporter : IPezFileExporter, IFunctionality
    {
        private readonly IPezFileCreator                                                  pezFileCreator;
        private readonly IViewManager                                                     viewManager;
        private readonly ICoreDialogDisplayer                                                 dialogDisplayer;
        private readonly IUriNavigator                                                    uriNavigator;
        private readonly ILorvinoOpener                                                    lorvinoOpener;
        private readonly IExportLoggingHelper                                            exportLoggingHelper;
        private readonly IHomeScreenLoggingHelper                                        homeScreenLoggingHelper;
        private readonly ITranslationManager                                             translationManager;
        private readonly ILorvinoStatusViewModelGetter<IExportStatusViewModel, Lid>       exportStatusViewModelGetter;
        /// <summary>
        /// Holds the running fake-progress subscription for each status view model.
        /// CreateFakeProgress writes through the indexer, so a second export on the same view model
        /// replaces the stored subscription reference instead of adding an entry.
        /// </summary>
        private readonly Dictionary<IExportStatusViewModel, IDisposable>                fakeProgresses;

        public PezFileExporter(IPezFileCreator                                  pezFileCreator,
                               IViewManager                                     viewManager,
                               ICoreDialogDisplayer                                 dialogDisplayer,
                               IUriNavigator                                    uriNavigator,
                               ILorvinoOpener                                     lorvinoOpener,
                               IExportLoggingHelper                             exportLoggingHelper,
                               IHomeScreenLoggingHelper                         homeScreenLoggingHelper,
                               ITranslationManager                              translationManager,
                               ILorvinoStatusViewModelGetter<IExportStatusViewModel, Lid> exportStatusViewModelGetter)
        {
            this.pezFileCreator             = pezFileCreator;
            this.viewManager                = viewManager;
            this.dialogDisplayer            = dialogDisplayer;
            this.uriNavigator               = uriNavigator;
            this.lorvinoOpener                = lorvinoOpener;
            this.exportLoggingHelper        = exportLoggingHelper;
            this.homeScreenLoggingHelper    = homeScreenLoggingHelper;
            this.translationManager         = translationManager;
            this.exportStatusViewModelGetter= exportStatusViewModelGetter;
            this.fakeProgresses             = new Dictionary<IExportStatusViewModel, IDisposable>();
        }

        public bool IsAvailable { get { return true; } }

        /// <summary>
        /// Only records the context-menu click for Pez export and starts no export, so the caller
        /// must invoke ExportToPezAsync separately.
        /// </summary>
        public void LogSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor)
        {
            homeScreenLoggingHelper.LogUserClicksOnContextMenu(LorvinoFeatureName.PezExport, lorvinoDescriptor);
        }

        /// <summary>
        /// Entry point for an export the user starts. It logs Started and asks for a save path,
        /// then either logs Cancelled and stops, or logs the chosen name and runs the export.
        /// </summary>
        public async Task ExportToPezAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            exportLoggingHelper.LogExportProcess(ExportType.Pez, StatusLogFieldValues.Started, lorvinoDescriptor);

            var filter = this.translationManager.GetTranslation("PezFileFilter");
            // The start directory is null, the filter text is the translation for the key
            // PezFileFilter, and the suggested name comes from the item title through
            // ToValidFileName(20).
            var selectedFilePath = viewManager.PromptUserFileSaveSelection(null, filter, lorvinoDescriptor.Title.ToValidFileName(20));
            // A null, empty or whitespace-only path counts as a cancel, and the status view model
            // is never touched in that case.
            if (string.IsNullOrWhiteSpace(selectedFilePath))
            {
                exportLoggingHelper.LogExportProcess(ExportType.Pez, StatusLogFieldValues.Cancelled, lorvinoDescriptor);
                return;
            }

            exportLoggingHelper.LogExportFileNameChoosen(ExportType.Pez, selectedFilePath, lorvinoDescriptor);
            // The first attempt passes false for ignoreMissingContents; only the ExportAsIs choice
            // in HandleExportFailed reruns the export with true.
            await ExportToPez(lorvinoDescriptor, selectedFilePath, false);
        }

        /// <summary>
        /// Runs one creation attempt for a known path: it puts the card into progress, starts fake
        /// progress, creates the file and dispatches to the success or failure handler. Because it
        /// is public and virtual, it can also be called directly with ignoreMissingContents already
        /// true.
        /// </summary>
        public virtual async Task ExportToPez(LorvinoDescriptor lorvinoDescriptor, string selectedFilePath, bool ignoreMissingContents)
        {
            var statusVM = GetStatusViewModel(lorvinoDescriptor);
            // Resetting IsDisplayingSuccessAnimation clears any success animation left over from
            // an earlier export of the same item.
            statusVM.ExportState = FunctionalityProgressState.InProgress;
            statusVM.IsDisplayingSuccessAnimation = false;

            // Restarts fake progress from 0, in 9 ticks toward 90. The real creation result, not
            // the ticks, decides when the state moves on.
            this.CreateFakeProgress(statusVM, 90, 9, false);

            PezFileCreationResult result;
            // Both awaits run inside the using block, so the measure covers file creation and is
            // disposed only after EnsureTimePassed with MinimumExportElapsedTime completes. A fast
            // creation therefore still waits before its result is handled.
            using (var timeMeasure = new TimeMeasure())
            {
                result = await this.pezFileCreator.CreatePezFile(lorvinoDescriptor, selectedFilePath, ignoreMissingContents);
                await timeMeasure.EnsureTimePassed(LorvinoCardViewModel.MinimumExportElapsedTime);
            }

            if (result.Success)
            {
                this.HandleExportSucceeded(lorvinoDescriptor, selectedFilePath);
            }
            else
            {
                await this.HandleExportFailed(lorvinoDescriptor, selectedFilePath, result);
            }
        }

        /// <summary>
        /// Logs Successful at once, then changes the view model on timers. After one
        /// ProgressAnimationDuration, the state becomes Succeeded at 100 percent. At that moment
        /// two timers start together: one returns the state to None with the success animation
        /// after another ProgressAnimationDuration, and the other selects the file after
        /// NavigateToFileExplorerWaitTime. Observable.Timer without a scheduler runs these
        /// callbacks on the Rx default scheduler, not on the calling thread.
        /// </summary>
        public virtual void HandleExportSucceeded(LorvinoDescriptor lorvinoDescriptor, string selectedFilePath)
        {
            var statusVM = GetStatusViewModel(lorvinoDescriptor);

            this.exportLoggingHelper.LogExportProcess(ExportType.Pez, StatusLogFieldValues.Successful, lorvinoDescriptor);

            Observable.Timer(LorvinoCardViewModel.ProgressAnimationDuration).Subscribe(_ =>
            {
                statusVM.ExportState = FunctionalityProgressState.Succeeded;
                statusVM.ProgressPercentage = 100;

                Observable.Timer(LorvinoCardViewModel.ProgressAnimationDuration).Subscribe(___ =>
                {
                    statusVM.ExportState = FunctionalityProgressState.None;
                    statusVM.IsDisplayingSuccessAnimation = true;
                });

                // The explorer target is the chosen path with ".pez" appended, and the result of
                // TrySelectInExplorer is ignored.
                Observable.Timer(LorvinoCardViewModel.NavigateToFileExplorerWaitTime).Subscribe(__ =>
                                                                                        uriNavigator.TrySelectInExplorer($"{selectedFilePath}.pez"));
            });
        }

        /// <summary>
        /// Logs the error text, sets the state back to None and shows the failure dialog for every
        /// error. Only LorvinoNotAvailableOffline acts on the dialog's choice: ExportAsIs reruns
        /// ExportToPez with missing contents ignored, which can reach this method again if that
        /// attempt also fails, and OpenLorvino opens the item instead. Any other action does
        /// nothing more.
        /// </summary>
        public virtual async Task HandleExportFailed(LorvinoDescriptor lorvinoDescriptor, string selectedFilePath, PezFileCreationResult result)
        {
            var exportingFailedStatusViewModel = GetStatusViewModel(lorvinoDescriptor);

            exportLoggingHelper.LogExportProcessFailed(ExportType.Pez, lorvinoDescriptor, result.Error.ToString());

            exportingFailedStatusViewModel.ExportState = FunctionalityProgressState.None;
            var offlineLorvinoErrorResult = await dialogDisplayer.ShowPezExportFailureAsync(result.Error);
            if (result.Error == PezFileCreationError.LorvinoNotAvailableOffline)
            {
                switch (offlineLorvinoErrorResult.SelectedAction)
                {
                    case PezExportFailureAction.ExportAsIs:
                        await ExportToPez(lorvinoDescriptor, selectedFilePath, true);
                        break;
                    case PezExportFailureAction.OpenLorvino:
                        lorvinoOpener.OpenLorvinoDescriptor(lorvinoDescriptor);
                        break;
                }
            }
        }

        /// <summary>
        /// Starts a stepped progress animation on statusVM and stores its subscription in
        /// fakeProgresses. Take(stepCount) emits ticks 0 to stepCount - 1, so with to 90 and
        /// stepCount 9 the last tick sets 8 * 11 = 88.
        /// </summary>
        private void CreateFakeProgress(IExportStatusViewModel statusVM, double to, int stepCount, bool continueProgress = false)
        {
            double alreadyStepped = 0;
            // When continuing, alreadyStepped is the number of whole steps the current percentage
            // already covers: to 90, stepCount 9 and a current value of 45 give step 10 and
            // alreadyStepped 4. Otherwise progress restarts at 0.
            if (continueProgress)
            {
                var step = to / stepCount;
                alreadyStepped = (int)(statusVM.ProgressPercentage / step);
            }
            else
            {
                statusVM.ProgressPercentage = 0;
            }

            // This is the step size, 10 for to 90 and stepCount 9. With stepCount 0 the division
            // gives infinity, but Take(0) emits no tick, so the value is never used.
            var toStep = to / stepCount;

            // Each tick sets (tick + alreadyStepped) * (toStep + 1); with to 90 and stepCount 9,
            // tick 3 gives 3 * 11 = 33.
            fakeProgresses[statusVM] = Observable.Interval(LorvinoCardViewModel.ProgressAnimationDuration)
                                                 .Take(stepCount)
                                                 .Subscribe(progressStep => statusVM.ProgressPercentage = (progressStep + alreadyStepped) * (toStep + 1));
        }

        private void StopFakeProgress(IExportStatusViewModel statusVM)
        {
            IDisposable fakeProgress;
            if (fakeProgresses.TryGetValue(statusVM, out fakeProgress) && fakeProgress != null)
            {
                fakeProgress.Dispose();
                fakeProgresses.Remove(statusVM);
            }
        }

        /// <summary>
        /// Every handler looks the view model up again by the item's Lid, so the export steps share
        /// status only through what the getter returns for that Lid, not through a field.
        /// </summary>
        private IExportStatusViewModel GetStatusViewModel(LorvinoDescriptor lorvinoDescriptor)
        {
            return exportStatusViewModelGetter.GetViewModel(lorvinoDescriptor.Lid);
        }
    }
}
