/*
 * Loads a font catalogue as JSON and makes sure every font file it names is present locally,
 * downloading any that are missing. DownloadMissingFontsFromFontInformationAsync drives the flow:
 * it gets the catalogue, logs the list check, flattens the catalogue into file names, downloads
 * missing files under the cancellation coordinator, and logs the outcome. The catalogue comes from
 * a fresh download, which is also saved locally; if that yields nothing, the saved local copy is
 * used instead. The class keeps no mutable state of its own, only injected services and a
 * coordinator built once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Font;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Core.Utils.Font {
    public class FontUpdater : IFontUpdater {
        private readonly ISerializationHelper serializationHelper;
        private readonly IBinaryDownloaderService binaryDownloaderService;
        private readonly IStructuredLogging structuredLogging;
        private readonly ILocalResourceManager localResourceManager;
        /// <summary>
        /// Built once in the constructor and shared by every call to the single-argument
        /// DownloadMissingFontsAsync.
        /// </summary>
        private readonly ILocalCancellationCoordinator localCancellationCoordinator;

        /// <summary>
        /// Virtual so a subclass can point the catalogue download somewhere else.
        /// </summary>
        public virtual string FontInformationJsonUrl { get; } =
            "https://fonts.example/src/font-information.json";

        public FontUpdater(
            ISerializationHelper serializationHelper,
            IBinaryDownloaderService binaryDownloaderService,
            IStructuredLogging structuredLogging,
            ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory,
            ILocalResourceManager localResourceManager
        ) {
            this.serializationHelper = serializationHelper;
            this.binaryDownloaderService = binaryDownloaderService;
            this.structuredLogging = structuredLogging;
            this.localResourceManager = localResourceManager;
            // The three reasons are combined as flags into a single request for one coordinator.
            localCancellationCoordinator =
                localCancellationCoordinatorFactory.GetLocalCancellationCoordinator(
                    CancellationReason.Exit |
                    CancellationReason.Logout |
                    CancellationReason.ConnectionChanged);
        }

        public async Task<bool> DownloadMissingFontsFromFontInformationAsync() {
            structuredLogging.Log(
                ActionLogFieldValues.GetLatest,
                ObjectLogFieldValues.Font,
                TriggerLogFieldValues.App,
                StatusLogFieldValues.TryDone
            );
             
            // Can be null when neither the download nor the local copy produced any text.
            FontInformation fontInformation = await GetLatestFontInformationAsync().ConfigureAwait(false);

            bool isDownloadedMissingFontsSucceeded = false;

            // Runs before the null check below, so a null catalogue or null family list is still
            // recorded with its own error code.
            LogCheckFontListProcessBeforeStart(fontInformation);
            IEnumerable<string> fontFileNameList = CreateFontFileNameListFromFontInformation(fontInformation);
            // A null list means the catalogue or its families were missing, so no download is
            // attempted and the success flag stays false.
            if (fontFileNameList != null) {
                DownloadMissingFontsResult downloadMissingFontsResult = await DownloadMissingFontsAsync(fontFileNameList).ConfigureAwait(false);
                isDownloadedMissingFontsSucceeded = downloadMissingFontsResult.IsSucceeded;
                LogCheckFontListProcessResult(
                    downloadMissingFontsResult.IsSucceeded,
                    downloadMissingFontsResult.NumberOfMissingFonts,
                    downloadMissingFontsResult.NumberOfExistingFonts,
                    downloadMissingFontsResult.NumberOfSuccessfullyDownloadedFonts
                );
            }

            LogFontLoadProcessResult(fontInformation, isDownloadedMissingFontsSucceeded);

            // True means a name list could be built, even an empty one. It stays true when some
            // downloads failed, which only shows up in the logs.
            return fontFileNameList != null;
        }

        public virtual async Task<DownloadMissingFontsResult> DownloadMissingFontsAsync(IEnumerable<string> fontFileNames) {
            // The second delegate builds a result with IsSucceeded false as the coordinator's
            // fallback in place of the real download result.
            return await localCancellationCoordinator.ExecuteUntilCompletionOrCancellationAsync(
                cancellationToken => DownloadMissingFontsAsync(fontFileNames, cancellationToken),
                () => new DownloadMissingFontsResult {
                    IsSucceeded = false
                }).ConfigureAwait(false);
        }

        public virtual async Task<DownloadMissingFontsResult> DownloadMissingFontsAsync(
            IEnumerable<string> fontFileNames, CancellationToken cancellationToken) {

            // Starts as success; any single failed download flips it to false, but the loop keeps
            // going through the remaining names. Example: names a, b, c where a exists and only
            // c's download fails gives Existing [a], Missing [b, c], Downloaded [b], IsSucceeded
            // false.
            var downloadMissingFontsResult = new DownloadMissingFontsResult {
                IsSucceeded = true
            };

            foreach (string fontFileName in fontFileNames) {
                // Checked once per name, so cancellation takes effect between fonts by throwing
                // OperationCanceledException rather than returning a partial result.
                cancellationToken.ThrowIfCancellationRequested();
                if (localResourceManager.IsNormalFontAvailable(fontFileName)) {
                    downloadMissingFontsResult.ExistingFontNames.Add(fontFileName);
                    continue;
                }

                // Recorded before the download, so MissingFontNames also counts fonts whose
                // download then fails.
                downloadMissingFontsResult.MissingFontNames.Add(fontFileName);

                MediaDownloadResult mediaDownloadResult =
                    await localResourceManager.DownloadAndSaveFontAsync(
                        fontFileName, FontType.NormalFont, cancellationToken).ConfigureAwait(false);

                if (mediaDownloadResult.Failed()) {
                    downloadMissingFontsResult.IsSucceeded = false;
                } else {
                    downloadMissingFontsResult.DownloadedFontNames.Add(fontFileName);
                }
            }

            return downloadMissingFontsResult;
        }

        /// <summary>
        /// Returns the actual locally stored font information.
        /// </summary>
        public virtual async Task<FontInformation> GetLatestFontInformationAsync() {
            string actualFontInformationJsonString;

            // Try to download from server
            actualFontInformationJsonString = await DownloadAndSaveLatestFontInformationJsonAsync().ConfigureAwait(false);

            // An empty string from the download step signals failure and triggers the fallback to
            // the copy saved by an earlier successful download.
            if (string.IsNullOrEmpty(actualFontInformationJsonString)) {
                // Load the local json file instead
                actualFontInformationJsonString = localResourceManager.LoadFontInformation();

                if (string.IsNullOrEmpty(actualFontInformationJsonString)) {
                    return null;
                }
            }

            return serializationHelper.Deserialize<FontInformation>(actualFontInformationJsonString);
        }

        public virtual async Task<string> DownloadAndSaveLatestFontInformationJsonAsync() {
            structuredLogging.Log(
                ActionLogFieldValues.TryDownload,
                ObjectLogFieldValues.FontInformation,
                TriggerLogFieldValues.App,
                StatusLogFieldValues.TryDone
            );

            byte[] jsonBytes = await binaryDownloaderService.DownloadBytesAsync(FontInformationJsonUrl).ConfigureAwait(false);

            // Null or zero-length data is logged as an empty result and never saved, so a bad
            // download cannot overwrite the last good local copy.
            if (jsonBytes.IsNullOrEmpty()) {
                structuredLogging.Create(
                    ActionLogFieldValues.TryDownload,
                    ObjectLogFieldValues.FontInformation,
                    TriggerLogFieldValues.App
                ).WithErrorCode(ErrorLogFieldValues.EmptyResult).LogWithStatus(StatusLogFieldValues.Failed);
                return string.Empty;
            }

            // The raw bytes are persisted before decoding, so they are stored even if they later
            // fail to deserialize.
            await localResourceManager.SaveFontInformationAsync(jsonBytes).ConfigureAwait(false);

            // Decodes the whole array as UTF-8 to produce the text passed on for deserialization.
            string jsonString = Encoding.UTF8.GetString(jsonBytes, 0, jsonBytes.Length);
            LogFontListDownloadProcessResult(jsonString);
            return jsonString;
        }
        
        /// <summary>
        /// Creates the font file name list from the specified font information.
        /// </summary>
        public virtual IEnumerable<string> CreateFontFileNameListFromFontInformation(FontInformation fontInformation) {
            // Returns null rather than an empty sequence so the caller can tell a missing
            // catalogue apart from one that lists no fonts.
            if (fontInformation == null || fontInformation.FontFamilies == null) {
                return null;
            }

            // Deferred LINQ: nothing is evaluated until DownloadMissingFontsAsync enumerates it.
            // Families without faces and faces without a file name are skipped, and duplicate
            // names are kept. Example: families [null faces] and [faces "x", null name] yield just
            // "x".
            return fontInformation
                .FontFamilies
                .Where(fontFamily => fontFamily.FontFaces != null)
                .SelectMany(fontFamily => fontFamily.FontFaces)
                .Where(fontFace => fontFace.FileName != null)
                .Select(fontFace => fontFace.FileName);
        }

        /// <summary>
        /// Attaches the three counts to one list-check entry. Success logs AllOk; otherwise the
        /// same entry gets the DownloadFailed code and Failed status.
        /// </summary>
        private void LogCheckFontListProcessResult(bool isDownloadedMissingFontsSucceeded, int numberOfMissingFonts, int numberOfExistingFonts, int numberOfSuccessfullyDownloadedFonts) {
            IStructuredLogEntry logEntry = CreateCheckFontListLogEntry()
                .WithField("numberofmissingfonts", numberOfMissingFonts)
                .WithField("numberofexsitingfonts", numberOfExistingFonts)
                .WithField("numberofsuccessfullydownloadedfonts", numberOfSuccessfullyDownloadedFonts);

            if (isDownloadedMissingFontsSucceeded) {
                logEntry.LogWithStatus(StatusLogFieldValues.AllOk);
                return;
            }

            logEntry.WithErrorCode(ErrorLogFieldValues.DownloadFailed).LogWithStatus(StatusLogFieldValues.Failed);
        }

        /// <summary>
        /// Always logs the attempt first, then at most one failure entry: ListIsNull for a null
        /// catalogue, ItemsIsNull for null families. A usable catalogue adds nothing here.
        /// </summary>
        private void LogCheckFontListProcessBeforeStart(FontInformation fontInformation) {
            structuredLogging.Create(
                ActionLogFieldValues.ListCheck,
                ObjectLogFieldValues.FontInformation,
                TriggerLogFieldValues.App
            ).LogWithStatus(StatusLogFieldValues.TryDone);

            if (fontInformation == null) {
                structuredLogging.Create(
                    ActionLogFieldValues.ListCheck,
                    ObjectLogFieldValues.FontInformation,
                    TriggerLogFieldValues.App
                ).WithErrorCode(ErrorLogFieldValues.ListIsNull).LogWithStatus(StatusLogFieldValues.Failed);
            } else if (fontInformation.FontFamilies == null) {
                structuredLogging.Create(
                    ActionLogFieldValues.ListCheck,
                    ObjectLogFieldValues.FontInformation,
                    TriggerLogFieldValues.App
                ).WithErrorCode(ErrorLogFieldValues.ItemsIsNull).LogWithStatus(StatusLogFieldValues.Failed);
            }
        }

        /// <summary>
        /// Shared builder so the result entry uses the same action, object and trigger fields as
        /// the start entries.
        /// </summary>
        private IStructuredLogEntry CreateCheckFontListLogEntry() {
            return structuredLogging.Create(
                ActionLogFieldValues.ListCheck,
                ObjectLogFieldValues.FontInformation,
                TriggerLogFieldValues.App
            );
        }

        /// <summary>
        /// Passes a bool status, true only when a catalogue was obtained and every missing font
        /// downloaded. When no name list could be built, the flag is still false, so this reports
        /// failure.
        /// </summary>
        private void LogFontLoadProcessResult(FontInformation fontInformation, bool isDownloadedMissingFontsSucceeded) {
            structuredLogging.Create(
                ActionLogFieldValues.Load,
                ObjectLogFieldValues.FontInformation,
                TriggerLogFieldValues.App
            ).LogWithStatus(fontInformation != null && isDownloadedMissingFontsSucceeded);
        }

        /// <summary>
        /// Empty text is logged as an EmptyResult failure; any other text is logged as AllOk.
        /// </summary>
        private void LogFontListDownloadProcessResult(string fontInformationJsonString) {
            var logEntry = structuredLogging.Create(
                ActionLogFieldValues.TryDownload,
                ObjectLogFieldValues.FontInformation,
                TriggerLogFieldValues.App
            );

            if (string.IsNullOrEmpty(fontInformationJsonString)) {
                logEntry.WithErrorCode(ErrorLogFieldValues.EmptyResult).LogWithStatus(StatusLogFieldValues.Failed);
            }
            else {
                logEntry.LogWithStatus(StatusLogFieldValues.AllOk);
            }
        }
    }
}
