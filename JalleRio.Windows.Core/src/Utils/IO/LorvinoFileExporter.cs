using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Utils.IO
{
    /// <summary>
    /// Export logic of Prezis into a file.
    /// </summary>
    /// <typeparam name="T">Type of the export options used while exporting the lorvino file.</typeparam>
    public abstract class LorvinoFileExporter<T> where T : LorvinoFileExportOptions
    {
        private readonly IViewManager _viewManager;
        private readonly ILorvinoStatusViewModelGetter<IExportStatusViewModel, Lid> _exportStatusViewModelGetter;
        private readonly IUriNavigator _uriNavigator;
        private readonly I18n _i18n;
        private readonly IExportLoggingHelper _exportLoggingHelper;
        private readonly ISchedulerHelper _schedulerHelper;
        private readonly IFakeProgressCreator _fakeProgressCreator;

        /// <returns>Type of the exported lorvino file.</returns>
        public abstract ExportType ExportType { get; }

        /// <returns>Extension of the exported lorvino file.</returns>
        public abstract string Extension { get; }

        public LorvinoFileExporter(
            IViewManager viewManager,
            IUriNavigator uriNavigator,
            ILorvinoStatusViewModelGetter<IExportStatusViewModel, Lid> exportStatusViewModelGetter,
            I18n i18n,
            IExportLoggingHelper exportLoggingHelper,
            ISchedulerHelper schedulerHelper,
            IFakeProgressCreator fakeProgressCreator)
        {
            _viewManager = viewManager;
            _uriNavigator = uriNavigator;
            _exportStatusViewModelGetter = exportStatusViewModelGetter;
            _i18n = i18n;
            _exportLoggingHelper = exportLoggingHelper;
            _schedulerHelper = schedulerHelper;
            _fakeProgressCreator = fakeProgressCreator;
        }

        /// <summary>Exports the given lorvino and shows the save file dialog to the user.</summary>
        /// <param name="lorvinoDescriptor">Lorvino to export.</param>
        /// <returns>A task that represents the async operation.</returns>
        public virtual async Task ExportLorvinoFileAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            _exportLoggingHelper.LogExportProcess(ExportType, StatusLogFieldValues.Started, lorvinoDescriptor);

            // Declared up front with default(T); the value actually used comes from
            // CreateExportOptions.
            var exportOptions = default(T);
            var filterName = GetFilterName();
            // The suggested file name is the title passed through ToValidFileName with 20.
            var selectedFilePath =
                _viewManager.PromptUserFileSaveSelection(null, filterName.Value, lorvinoDescriptor.Title.ToValidFileName(20));

            exportOptions = CreateExportOptions(lorvinoDescriptor, selectedFilePath);
            // A null result from CreateExportOptions ends the export as cancelled, with no status
            // change on the card; subclasses return null when no usable path was chosen.
            if (exportOptions == null)
            {
                _exportLoggingHelper.LogExportProcess(ExportType, StatusLogFieldValues.Cancelled, lorvinoDescriptor);
                return;
            }

            _exportLoggingHelper.LogExportFileNameChoosen(ExportType, exportOptions.FileName, lorvinoDescriptor);
            await ExportLorvinoFileAsync(lorvinoDescriptor, exportOptions);
        }

        /// <summary>
        /// Exports a lorvino using the lorvino and export given options.
        /// Adds some fake progress to prezis export.
        /// </summary>
        /// <param name="lorvinoDescriptor">Lorvino to export.</param>
        /// <param name="exportOptions">Options to use while exporting.</param>
        /// <returns>A task that represents the async operation.</returns>
        public virtual async Task ExportLorvinoFileAsync(LorvinoDescriptor lorvinoDescriptor, T exportOptions)
        {
            // Status view models are looked up by the lorvino's Lid, so every step of one export
            // updates the same card.
            var statusVM = GetStatusViewModel(lorvinoDescriptor);
            statusVM.ExportState = FunctionalityProgressState.InProgress;
            // Clears a success animation left over from an earlier export before the new progress
            // starts.
            statusVM.IsDisplayingSuccessAnimation = false;

            // Runs simulated progress on the card (the 90 and 9 go to the creator) for as long as
            // the export is running; disposing both helpers at the end of the block stops the
            // progress and the time measure, whether the export succeeded or failed.
            using (var fakeProgress = _fakeProgressCreator.Create(statusVM, 90, 9))
            using (var exportTimeMeasure = _schedulerHelper.StartTimeMeasure())
            {
                var result = await CreateLorvinoFileAsync(exportOptions);
                // Holds the result back until the minimum export time has passed, so a very fast
                // export still shows its progress on the card before success or failure appears.
                await exportTimeMeasure.EnsureTimePassed(LorvinoCardViewModel.MinimumExportElapsedTime);

                if (result.Success)
                {
                    HandleExportSucceeded(lorvinoDescriptor, exportOptions);
                }
                else
                {
                    // Failures are awaited inside the using block, so the simulated progress keeps
                    // running until failure handling has finished.
                    await HandleExportFailed(lorvinoDescriptor, exportOptions, result);
                }
            }
        }

        public abstract I18nString GetFilterName();

        /// <summary>
        /// Create export options from the given lorvino and file path.
        /// The returned export options will be used to export the given lorvino.
        /// </summary>
        public abstract T CreateExportOptions(LorvinoDescriptor lorvinoDescriptor, string selectedFilePath);

        /// <summary>
        /// Handles the success of exporting the given lorvino with the given options.
        /// </summary>
        public virtual void HandleExportSucceeded(LorvinoDescriptor lorvinoDescriptor, T exportOptions)
        {
            var statusVM = GetStatusViewModel(lorvinoDescriptor);
            _exportLoggingHelper.LogExportProcess(ExportType, StatusLogFieldValues.Ended, lorvinoDescriptor);

            // Three timers stage the success display, counted from this call: after one animation
            // duration the card shows Succeeded at 100 percent, after two it clears the state and
            // plays the success animation, and after the animation duration plus the explorer wait
            // the file is selected in the file explorer.
            Observable.Timer(LorvinoCardViewModel.ProgressAnimationDuration, _schedulerHelper.TimerScheduler)
                .Subscribe(_ =>
                {
                    statusVM.ExportState = FunctionalityProgressState.Succeeded;
                    statusVM.ProgressPercentage = 100;
                });

            Observable.Timer(
                    LorvinoCardViewModel.ProgressAnimationDuration + LorvinoCardViewModel.ProgressAnimationDuration,
                    _schedulerHelper.TimerScheduler)
                .Subscribe(_ =>
                {
                    statusVM.ExportState = FunctionalityProgressState.None;
                    statusVM.IsDisplayingSuccessAnimation = true;
                });

            Observable.Timer(
                    LorvinoCardViewModel.ProgressAnimationDuration + LorvinoCardViewModel.NavigateToFileExplorerWaitTime,
                    _schedulerHelper.TimerScheduler)
                .Subscribe(_ => { _uriNavigator.TrySelectInExplorer(exportOptions.FileName); });
        }

        /// <summary>Export the given lorvino into a file with the given name.</summary>
        /// <param name="options">Options for export such as filename</param>
        /// <returns>A task that conatins the result of the export operation.</returns>
        public abstract Task<ExportFileCreationResult> CreateLorvinoFileAsync(T options);

        /// <summary>Handles failed exporting the given lorvino into a file with the given name.</summary>
        /// <param name="lorvinoDescriptor">Lorvino to export.</param>
        /// <param name="exportOptions">Options for export such as filename.</param>
        /// <returns>A task that represents the async operation.</returns>
        public virtual async Task HandleExportFailed(
            LorvinoDescriptor lorvinoDescriptor,
            T exportOptions,
            ExportFileCreationResult result)
        {
            var statusVM = GetStatusViewModel(lorvinoDescriptor);
            // The error is logged through its ToString value; this call reads result.Error without
            // a null check.
            _exportLoggingHelper.LogExportProcessFailed(
                ExportType,
                lorvinoDescriptor,
                result.Error.ToString());
            // Hides progress before the subclass reports the failure, so the card does not look
            // busy while the failure is shown.
            statusVM.ExportState = FunctionalityProgressState.None;
            await HandleExportFailureAsync(lorvinoDescriptor, exportOptions, result);
        }

        public abstract Task HandleExportFailureAsync(
           LorvinoDescriptor lorvinoDescriptor,
           T exportOptions,
           ExportFileCreationResult result);

        protected IExportStatusViewModel GetStatusViewModel(LorvinoDescriptor lorvinoDescriptor)
        {
            return _exportStatusViewModelGetter.GetViewModel(lorvinoDescriptor.Lid);
        }
    }
}
