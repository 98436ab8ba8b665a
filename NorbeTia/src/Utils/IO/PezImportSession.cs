/*
 * Runs one import of a packaged file on behalf of the UI, from unpacking to the success animation.
 * `ImportPezFile` starts the progress display and extracts the archive into a temporary directory
 * that is disposed when the import ends. It then has `IPezStructureImporter` convert the XML and
 * descriptor, checks for a clash with a stored item, and finalizes the import. Cancellation,
 * missing media and other failures become `PezFileImportResult` error codes instead of exceptions.
 * The progress methods share `timeMeasure` and `fakeProgress`, so `StartProgress` must run before
 * `PauseProgress`, `ResumeProgress` or `ShowSuccess`. Those three use the `TimeMeasure` that
 * `StartProgress` creates.
 */
using NorbeTia.Interfaces;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;
namespace NorbeTia.Utils.IO
{
    public class PezImportSession : IPezImportSession
    {
        private readonly IUserStoragePathProvider userStoragePathProvider;

        private readonly ILorvinoStore lorvinoStore;

        private readonly IPreferencesDataStorage preferencesDataStorage;

        private readonly IThumbnailImageCache thumbnailImageCache;

        private readonly ICompressionLibrary compressionLibrary;

        private readonly ISyncManager syncManager;

        private readonly ICoreDialogDisplayer dialogDisplayer;

        private readonly IImportLoggingHelper importLoggingHelper;

        private readonly ILorvinoOpener lorvinoOpener;

        private readonly IImportStatusViewModel importStatusViewModel;

        private readonly IPezStructureImporter pezStructureImporter;

        private readonly ILocalLorvinoCountDisplayer localLorvinoCountDisplayer;

        private readonly ILorvinoCountDisplayer lorvinoCountDisplayer;

        private readonly string filePath;

        private readonly string session;

        private readonly bool isDragAndDrop;

        /// <summary>
        /// Created by `StartProgress`. It is paused while a dialog waits for the user, so dialog
        /// time is not counted. `ShowSuccess` uses it to enforce the minimum import duration.
        /// </summary>
        private TimeMeasure timeMeasure;

        /// <summary>
        /// Subscription driving the simulated progress bar. It is null when no progress is running.
        /// </summary>
        private IDisposable fakeProgress;

        public PezImportSession(IUserStoragePathProvider userStoragePathProvider, ILorvinoStore lorvinoStore, IPreferencesDataStorage preferencesDataStorage, IThumbnailImageCache thumbnailImageCache, ICompressionLibrary compressionLibrary, ISyncManager syncManager, ICoreDialogDisplayer dialogDisplayer, IImportLoggingHelper importLoggingHelper, ILorvinoOpener lorvinoOpener, IImportStatusViewModel importStatusViewModel, ILocalLorvinoCountDisplayer localLorvinoCountDisplayer, ILorvinoCountDisplayer lorvinoCountDisplayer, IPezStructureImporter pezStructureImporter, string filePath, string session, bool isDragAndDrop)
        {
            this.userStoragePathProvider = userStoragePathProvider;
            this.lorvinoStore = lorvinoStore;
            this.preferencesDataStorage = preferencesDataStorage;
            this.thumbnailImageCache = thumbnailImageCache;
            this.compressionLibrary = compressionLibrary;
            this.syncManager = syncManager;
            this.dialogDisplayer = dialogDisplayer;
            this.importLoggingHelper = importLoggingHelper;
            this.lorvinoOpener = lorvinoOpener;
            this.importStatusViewModel = importStatusViewModel;
            this.localLorvinoCountDisplayer = localLorvinoCountDisplayer;
            this.lorvinoCountDisplayer = lorvinoCountDisplayer;
            this.pezStructureImporter = pezStructureImporter;
            this.filePath = filePath;
            this.session = session;
            this.isDragAndDrop = isDragAndDrop;
        }
        /// <summary>
        /// Steps run in a fixed order: extract, convert the XML, build the descriptor, resolve
        /// conflicts, then finalize. The conflict check may replace the descriptor's Lid, so
        /// finalizing must come after it. The catch order matters: `MissingAssetException` and
        /// `OperationCanceledException` are matched before the general handler, and only the
        /// general handler logs a failure.
        /// </summary>
        public async Task<PezFileImportResult> ImportPezFile(bool ignoreMissingMedia)
        {
            StartProgress();
            LorvinoDescriptor lorvinoDescriptor = null;
            using (ITemporaryDirectory temporaryDirectory = userStoragePathProvider.GetTemporaryDirectory())
            {
                string temporaryPath = temporaryDirectory.Path;
                try
                {
                    string path;
                    PezStructureImporterSettings settings;
                    using (IZipFile openZipResult = compressionLibrary.OpenZipFile(filePath))
                    {
                        // A failed extraction throws a bare exception. The general catch below
                        // turns it into `Unknown`.
                        if (openZipResult.ExtractAll(temporaryPath)==false)
                        {
                            throw new Exception();
                        }
                    }
                    var xmlConvertResult = pezStructureImporter.LoadAndConvertLorvinoXml(temporaryPath);
                    // The archive's file name without its extension becomes the title, e.g.
                    // `talk.pez` gives `talk`.
                    path = System.IO.Path.GetFileNameWithoutExtension(filePath);
                    lorvinoDescriptor = pezStructureImporter.LoadAndUpdateLorvinoDescriptor(temporaryPath, xmlConvertResult, path, false);
                    await CheckForConflictWithExistingLorvino(temporaryPath, xmlConvertResult, lorvinoDescriptor);
                    settings = new PezStructureImporterSettings
                   {
                       AsNew = true,
                       CheckForMissingFonts = true,
                       IgnoreMissingMedia = ignoreMissingMedia
                   };
                    await pezStructureImporter.FinalizeImport(temporaryPath, xmlConvertResult, lorvinoDescriptor, settings);
                    importLoggingHelper.LogPezImportSucceeded(session, isDragAndDrop, lorvinoDescriptor);
                    importStatusViewModel.LorvinoDescriptor = lorvinoDescriptor;
                    // The counters are raised only after finalizing succeeds. A failed or
                    // cancelled import leaves them unchanged.
                    localLorvinoCountDisplayer.LocalLorvinoCount++;
                    lorvinoCountDisplayer.NumberOfPrezis++;
                    // `ShowSuccess` returns once the minimum time has passed and the animation is
                    // scheduled, so the result is returned before the animation finishes.
                    await ShowSuccess();
                    return new PezFileImportResult(true);
                }
                catch (MissingAssetException)
                {
                    PauseProgress();
                    return new PezFileImportResult(PezFileImportError.AssetNotFoundInRepo);
                }
                catch (OperationCanceledException)
                {
                    PauseProgress();
                    return new PezFileImportResult(PezFileImportError.Cancel);
                }
                catch (Exception ex)
                {
                    importLoggingHelper.LogPezImportFailed(session, isDragAndDrop, lorvinoDescriptor, ex.Message);
                    PauseProgress();
                    return new PezFileImportResult(PezFileImportError.Unknown);
                }
            }
        }
        /// <summary>
        /// Looks up a stored item by Lid. It also matches by Oid unless uploads are blocked. With
        /// uploads blocked, a match that is not currently local is accepted without asking, and the
        /// import continues under a fresh Lid. Otherwise the user picks an action from a dialog.
        /// Cancel and OpenExisting end the import by throwing `OperationCanceledException`, and any
        /// other choice resumes progress. Either way, a continuing import always gets a new unique
        /// Lid, so it never overwrites the match.
        /// </summary>
        public virtual async Task CheckForConflictWithExistingLorvino(string rootPath, ConvertFromPezCompatibleResult xmlConvertResult, LorvinoDescriptor lorvinoDescriptor)
        {
            var conflictedLorvinoDescriptor = lorvinoStore.GetByLidOrOid(lorvinoDescriptor.Lid, preferencesDataStorage.IsUploadBlocked ? null : lorvinoDescriptor.Oid);
            if (conflictedLorvinoDescriptor == null)
            {
                return;
            }
            if (!preferencesDataStorage.IsUploadBlocked || conflictedLorvinoDescriptor.IsCurrentlyLocal())
            {
                importLoggingHelper.LogPezImportConflict(session, lorvinoDescriptor);
                // Progress and the timer are paused while the dialog waits, then resumed when the
                // import continues.
                PauseProgress();
                var thumbnailImagePath = thumbnailImageCache.GetLatestCachedPreviewThumbnail(conflictedLorvinoDescriptor.Lid);
                PezImportConflictDialogResult dialogResult = await dialogDisplayer.ShowPezImportConflictAsync(thumbnailImagePath);
                if (dialogResult.SelectedAction == PezImportConflictAction.Cancel)
                {
                    importLoggingHelper.LogPezImportCancelled(session, isDragAndDrop, lorvinoDescriptor);
                    throw new OperationCanceledException();
                }
                if (dialogResult.SelectedAction == PezImportConflictAction.OpenExisting)
                {
                    importLoggingHelper.LogPezImportCancelledOpenExistingLorvinoInstead(session, isDragAndDrop, lorvinoDescriptor, conflictedLorvinoDescriptor);
                    lorvinoOpener.OpenLorvinoDescriptor(conflictedLorvinoDescriptor);
                    throw new OperationCanceledException();
                }
                ResumeProgress();
            }
            lorvinoDescriptor.Lid = lorvinoStore.GenerateNewUniqueLid();
        }
        public virtual void StartProgress()
        {
            timeMeasure = new TimeMeasure();
            importStatusViewModel.ImportState = FunctionalityProgressState.InProgress;
            importStatusViewModel.IsDisplayingSuccessAnimation = false;
            // Simulated progress goes to 90% in 9 ticks. The last 10% is set by `ShowSuccess`.
            CreateFakeProgress(90.0, 9);
            importStatusViewModel.IsSelected = true;
        }
        /// <summary>
        /// Used both for dialogs and for failure exits, so a failed import leaves the bar frozen
        /// rather than reset.
        /// </summary>
        public virtual void PauseProgress()
        {
            timeMeasure.Pause();
            StopFakeProgress();
        }
        public virtual void ResumeProgress()
        {
            timeMeasure.Resume();
            CreateFakeProgress(90.0, 9, true);
        }
        /// <summary>
        /// First waits until the import has taken at least `MinimumImportElapsedTime` since
        /// `StartProgress`, excluding paused spans. `startSyncAt` is how many progress ticks fit in
        /// the success animation. The timer emits that many ticks plus one, and the filter passes
        /// ticks 0, 1 and `startSyncAt`.
        /// </summary>
        public virtual async Task ShowSuccess()
        {
            await timeMeasure.EnsureTimePassed(LorvinoCardViewModel.MinimumImportElapsedTime);
            timeMeasure.Dispose();
            int startSyncAt = (int)(LorvinoCardViewModel.SuccessAnimationDuration.TotalMilliseconds / LorvinoCardViewModel.ProgressAnimationDuration.TotalMilliseconds);
            Observable.Interval(LorvinoCardViewModel.ProgressAnimationDuration).Take(startSyncAt + 1).Where(t => t < 2 || t == startSyncAt).Subscribe(step =>
            {
                switch (step)
                {
                    // Tick 0 stops the simulated progress before setting 100%, so a late tick
                    // cannot lower the value again.
                    case 0:
                        StopFakeProgress();
                        importStatusViewModel.ImportState = FunctionalityProgressState.Succeeded;
                        importStatusViewModel.ProgressPercentage = 100.0;
                        break;
                    case 1:
                        importStatusViewModel.IsDisplayingSuccessAnimation = true;
                        importStatusViewModel.ImportState = FunctionalityProgressState.Succeeded;
                        break;
                }
            });
        }
        /// <summary>
        /// Starts a timer that sets `ProgressPercentage` once per tick for `stepCount` ticks. With
        /// to=90 and stepCount=9, toStep is 10 and each value is tick × 11, giving 0, 11, 22 … 88.
        /// When continuing, `alreadyStepped` counts whole steps already shown; at 44% it is 4, so
        /// the ticks produce 44, 55, 66 … The previous subscription is not disposed here, so
        /// callers stop it first, as `PauseProgress` does.
        /// </summary>
        private void CreateFakeProgress(double to, int stepCount, bool continueProgress = false)
        {
            double alreadyStepped = 0.0;
            if (continueProgress)
            {
                double step = to / stepCount;
                alreadyStepped = (int)(importStatusViewModel.ProgressPercentage / step);
            }
            else
            {
                importStatusViewModel.ProgressPercentage = 0.0;
            }
            double toStep = to / stepCount;
            fakeProgress = Observable.Interval(LorvinoCardViewModel.ProgressAnimationDuration).Take(stepCount)
               .Subscribe(delegate (long progressStep)
               {
                   importStatusViewModel.ProgressPercentage = (double)(progressStep + alreadyStepped) * (toStep + 1.0);
               });
        }
        /// <summary>
        /// Safe to call repeatedly. The null reset makes later calls no-ops.
        /// </summary>
        private void StopFakeProgress()
        {
            if (fakeProgress != null)
            {
                fakeProgress.Dispose();
                fakeProgress = null;
            }
        }
    }
}
