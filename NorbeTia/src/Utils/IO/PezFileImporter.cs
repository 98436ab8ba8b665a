/*
 * Imports a Pez file that the user picks in a file dialog or that arrives as a dropped path. Each
 * run is tagged with a random session id from GenerateRandomKey(8), and every log call carries
 * that id. Both entry points lead to Import, which adds an import status entry, builds a
 * PezImportSession through the virtual CreateNewSession and runs a first attempt with false. A
 * failed attempt goes to HandleImportFailed, which removes the status entry on cancel and
 * otherwise shows the failure dialog. For a missing asset, that dialog may lead to one retry on
 * the same session. The status entry is removed after a cancel or any unrecovered failure.
 */
using NorbeTia.Interfaces;
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Core;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;
using JalleRio.Windows.Common.Interfaces.IO;

namespace NorbeTia.Utils.IO
{
    public class PezFileImporter : IPezFileImporter, IFunctionality
    {
        /// <summary>
        /// The compression library, storage path provider, preferences, store, cache, sync manager,
        /// opener, count displayers and structure importer are read here only to build each
        /// session. The class itself directly uses the dialog, translation, view, logging, status
        /// and key services.
        /// </summary>
        private readonly ICompressionLibrary             compressionLibrary;
        private readonly IUserStoragePathProvider        userStoragePathProvider;
        private readonly IPreferencesDataStorage         preferencesDataStorage;
        private readonly ICoreLorvinoXmlProcessor          lorvinoXmlProcessor;
        private readonly IFileManager                    fileManager;
        private readonly ISerializationHelper            serializationHelper;
        private readonly ILorvinoStore                     lorvinoStore;
        private readonly IThumbnailImageCache             thumbnailImageCache;
        private readonly IConnectionHealthChecker        connectionHealthChecker;
        private readonly IPdomServiceProvider            pdomServiceProvider;
        private readonly IFontUpdater                    fontUpdater;
        private readonly ISyncManager                    syncManager;
        private readonly ICoreDialogDisplayer                dialogDisplayer;
        private readonly ITranslationManager             translationManager;
        private readonly IViewManager                    viewManager;
        private readonly IImportLoggingHelper            importLoggingHelper;
        private readonly IMediaManager                   mediaManager;
        private readonly IImportStatusDisplayer          importStatusDisplayer;
        private readonly ILorvinoOpener                    lorvinoOpener;
        private readonly IPezStructureImporter           pezStructureImporter;
        private readonly IKeyGenerator                   keyGenerator;
        private readonly ILocalLorvinoCountDisplayer       localLorvinoCountDisplayer;
        private readonly ILorvinoCountDisplayer            lorvinoCountDisplayer;

        public PezFileImporter(ICompressionLibrary compressionLibrary,
            IUserStoragePathProvider                userStoragePathProvider,
            IPreferencesDataStorage                 preferencesDataStorage,
            ICoreLorvinoXmlProcessor                  lorvinoXmlProcessor,
            IFileManager                            fileManager,
            ISerializationHelper                    serializationHelper,
            ILorvinoStore                             lorvinoStore,
            IThumbnailImageCache                     thumbnailImageCache,
            IConnectionHealthChecker                connectionHealthChecker,
            IPdomServiceProvider                    pdomServiceProvider,
            IFontUpdater                            fontUpdater,
            ISyncManager                            syncManager,
            ICoreDialogDisplayer                        dialogDisplayer,
            ITranslationManager                     translationManager,
            IViewManager                            viewManager,
            IImportLoggingHelper                    importLoggingHelper,
            IMediaManager                           mediaManager,
            IImportStatusDisplayer                  importStatusDisplayer,
            ILorvinoOpener                            lorvinoOpener,
            IPezStructureImporter                   pezStructureImporter,
            IKeyGenerator                           keyGenerator,
            ILocalLorvinoCountDisplayer               localLorvinoCountDisplayer,
            ILorvinoCountDisplayer                    lorvinoCountDisplayer)
        {
            this.compressionLibrary      = compressionLibrary;
            this.userStoragePathProvider = userStoragePathProvider;
            this.preferencesDataStorage  = preferencesDataStorage;
            this.lorvinoXmlProcessor       = lorvinoXmlProcessor;
            this.fileManager             = fileManager;
            this.serializationHelper     = serializationHelper;
            this.lorvinoStore              = lorvinoStore;
            this.thumbnailImageCache     = thumbnailImageCache;
            this.connectionHealthChecker = connectionHealthChecker;
            this.pdomServiceProvider     = pdomServiceProvider;
            this.fontUpdater             = fontUpdater;
            this.syncManager             = syncManager;
            this.dialogDisplayer         = dialogDisplayer;
            this.translationManager      = translationManager;
            this.viewManager             = viewManager;
            this.importLoggingHelper     = importLoggingHelper;
            this.mediaManager            = mediaManager;
            this.importStatusDisplayer   = importStatusDisplayer;
            this.lorvinoOpener             = lorvinoOpener;
            this.pezStructureImporter    = pezStructureImporter;
            this.keyGenerator            = keyGenerator;
            this.localLorvinoCountDisplayer = localLorvinoCountDisplayer;
            this.lorvinoCountDisplayer      = lorvinoCountDisplayer;
        }

        public bool IsAvailable { get { return true; } }

        /// <summary>
        /// Entry point for the file picker. It creates a new session id, logs Started, opens a file
        /// chooser with the PezFileFilter translation and no start directory, then runs the shared
        /// Import.
        /// </summary>
        public async Task Import()
        {
            // The same id goes into every log call and into the session, so all entries of one
            // import, including a retry, can be grouped together.
            var sessionId = this.keyGenerator.GenerateRandomKey(8);
            this.importLoggingHelper.LogPezImportStarted(sessionId);

            var filter = translationManager.GetTranslation("PezFileFilter");
            var fileName = viewManager.PromptUserFileSelection(null, filter);
            // A null or empty path logs a cancel with false and null and returns before any status
            // entry exists. Unlike the exporter, a whitespace-only path is not treated as a cancel
            // here.
            if (string.IsNullOrEmpty(fileName))
            {
                importLoggingHelper.LogPezImportCancelled(sessionId, false, null);
                return;
            }

            importLoggingHelper.LogPezImportFileNameChoosen(sessionId, fileName);

            await Import(sessionId, fileName, false);
        }

        /// <summary>
        /// Entry point for drag and drop. There is no dialog and no path check: the dropped path
        /// goes straight to Import with isDragAndDrop true, after a separate Started log that
        /// records the path.
        /// </summary>
        public async Task ImportDroppedPezFile(string pezFilePath)
        {
            var sessionId = this.keyGenerator.GenerateRandomKey(8);
            this.importLoggingHelper.LogPezImportStartedWithDragAndDrop(sessionId, pezFilePath);

            await Import(sessionId, pezFilePath, true);
        }

        /// <summary>
        /// Adds a status entry, builds one session for this file and runs the first attempt. A
        /// failed result is passed, with that same session and entry, to HandleImportFailed; a
        /// successful one leaves the entry in place.
        /// </summary>
        public virtual async Task Import(string sessionId, string pezFilePath, bool isDragAndDrop)
        {
            // The entry is created before the attempt so the session can report into it. Every
            // unrecovered failure outcome below removes it again.
            var importStatusVM = importStatusDisplayer.AddNewImportSessionStatusViewModel();
            var session = CreateNewSession(sessionId, pezFilePath, importStatusVM, isDragAndDrop);
            // The first attempt passes false; only the retry chosen in the failure dialog passes true.
            var initialTryResult = await session.ImportPezFile(false);

            if (!initialTryResult.Success)
            {
                await HandleImportFailed(session, initialTryResult, importStatusVM, sessionId);
            }
        }

        /// <summary>
        /// Decides the outcome after a failed first attempt: at most one retry, and only when the
        /// user picks importing with missing media in the failure dialog.
        /// </summary>
        public virtual async Task HandleImportFailed(IPezImportSession session, PezFileImportResult result, IImportStatusViewModel statusViewModel, string sessionId)
        {
            var importResult = result;
            // A cancel removes the entry without showing the failure dialog.
            if (result.Error == PezFileImportError.Cancel)
            {
                importStatusDisplayer.RemoveImportSession(statusViewModel);
                return;
            }

            // The dialog is shown for every other error; for missing media its chosen action decides
            // whether a retry runs.
            var failureDialogResult = await dialogDisplayer.ShowPezImportFailureAsync(result.Error);

            // For example, AssetNotFoundInRepo with ImportAsIs runs the same session again with
            // true. If that retry succeeds, the entry stays; otherwise it is removed. Other
            // actions or errors skip the retry.
            if (result.Error == PezFileImportError.AssetNotFoundInRepo)
            {
                var selectedAction = failureDialogResult.SelectedAction;
                if (selectedAction == PezImportFailureAction.ImportAsIs)
                {
                    importResult = await session.ImportPezFile(true);
                }
            }

            // Still holds the first result when no retry ran, so errors without a retry always
            // remove the status entry.
            if (!importResult.Success)
            {
                importStatusDisplayer.RemoveImportSession(statusViewModel);
            }
        }

        /// <summary>
        /// Virtual factory that builds a fresh PezImportSession for each Import call from the
        /// injected services plus the file path, session id, status view model and drag-and-drop
        /// flag. The retry in HandleImportFailed reuses this session object rather than building a
        /// new one.
        /// </summary>
        public virtual IPezImportSession CreateNewSession(
            string        sessionId,
            string        pezFilePath,
            IImportStatusViewModel importStatusViewModel,
            bool          isDragAndDrop)
        {
            return new PezImportSession(userStoragePathProvider, lorvinoStore, preferencesDataStorage, thumbnailImageCache, compressionLibrary,
                                        syncManager, dialogDisplayer, importLoggingHelper, lorvinoOpener, importStatusViewModel, localLorvinoCountDisplayer, lorvinoCountDisplayer, pezStructureImporter, pezFilePath, sessionId, isDragAndDrop);
        }
    }
}
