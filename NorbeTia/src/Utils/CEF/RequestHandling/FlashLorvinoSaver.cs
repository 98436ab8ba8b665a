/*
 * Serves the editor's save traffic from the embedded browser: presentation XML saves and reads,
 * preview image saves, title edits, and two interop notices that set or clear the pending-save
 * flags. CreateOrderedUrlMappings routes each request URL to one handler. Apart from the title
 * edit, every handler works on the LorvinoDescriptor held by the base loader and reads its state
 * flags to choose the coedit-online upload path or the local store path. A successful save updates
 * the descriptor's Hash, version and LastModifiedAt, and clears XmlSaveNeeded or
 * PreviewSaveNeeded, so those flags track unsaved work.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Models.Lorvino;
using Xilium.CefGlue;
using SaveLorvinoBeforeClosingResult = JalleRio.Windows.Core.Models.Lorvino.SaveLorvinoBeforeClosingResult;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    public class FlashLorvinoSaver : BaseResourceLoaderWithUrlMapping, IFlashLorvinoSaver
    {
        private readonly ILorvinoDescriptorFilter lorvinoDescriptorFilter;
        private readonly ICoreLorvinoXmlProcessor lorvinoXmlProcessor;
        private readonly NorbeTia.Interfaces.Lorvino.ICoreLorvinoStore lorvinoStore;
        private readonly IThumbnailImageCache thumbnailImageCache;
        private readonly ISyncManager syncManager;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly ILorvinoDescriptorSyncManager lorvinoDescriptorSyncManager;
        private readonly IDiagnosticsLoggingHelper diagnosticsLoggingHelper;
        private readonly ILorvinoXmlService lorvinoXmlService;
        private readonly IPreviewUploaderService previewUploaderService;

        public FlashLorvinoSaver(ICefRequestResponseFactory cefRequestResponseFactory,
                               ILorvinoDescriptorFilter lorvinoDescriptorFilter,
                               ICoreLorvinoXmlProcessor lorvinoXmlProcessor,
                               NorbeTia.Interfaces.Lorvino.ICoreLorvinoStore lorvinoStore,
                               IThumbnailImageCache thumbnailImageCache,
                               ISyncManager syncManager,
                               IConnectionHealthChecker connectionHealthChecker,
                               ILorvinoDescriptorSyncManager lorvinoDescriptorSyncManager,
                               IDiagnosticsLoggingHelper diagnosticsLoggingHelper,
                               ILorvinoXmlService lorvinoXmlService,
                               IPreviewUploaderService previewUploaderService)
            : base(cefRequestResponseFactory)
        {
            this.lorvinoDescriptorFilter = lorvinoDescriptorFilter;
            this.lorvinoXmlProcessor = lorvinoXmlProcessor;
            this.lorvinoStore = lorvinoStore;
            this.thumbnailImageCache = thumbnailImageCache;
            this.syncManager = syncManager;
            this.connectionHealthChecker = connectionHealthChecker;
            this.lorvinoDescriptorSyncManager = lorvinoDescriptorSyncManager;
            this.diagnosticsLoggingHelper = diagnosticsLoggingHelper;
            this.lorvinoXmlService = lorvinoXmlService;
            this.previewUploaderService = previewUploaderService;
        }

        /// <summary>
        /// The two regex mappings route to async handlers that also receive the matched groups. The
        /// three exact URLs route to synchronous handlers. A new URL to intercept needs an entry in
        /// this ordered array.
        /// </summary>
        protected override UrlMappingBase[] CreateOrderedUrlMappings() => new UrlMappingBase[]
        {
            new RegexUrlTaskMapping(AppGeneratedRequestUrls.PresentationServiceUrlRegex, ProcessSaveZuiLorvinoRequestAsync),
            new RegexUrlTaskMapping(AppGeneratedRequestUrls.PreviewSaveUrlRegex, ProcessSavePreviewRequestAsync),
            new ExactUrlActionMapping("https://lorvino.com/api/presentations/edit/", SaveLorvinoTitle),
            new ExactUrlActionMapping("https://interop_service/saving_lorvino_before_closing/", HandleSavingLorvinoBeforeClosing),
            new ExactUrlActionMapping("https://interop_service/lorvino_save_needed/", HandleSaveNeeded)
        };

        /// <summary>
        /// Only a saveNeeded value equal to true in any letter case (True, TRUE) raises both flags.
        /// A value of false, a missing value or any other value leaves the flags as they were, so
        /// this endpoint never clears them. The reply is always empty JSON.
        /// </summary>
        private CefRequestResponse HandleSaveNeeded(CefRequest request)
        {
            var formData = GetFormData(request.PostData);
            var saveNeeded = GetValueOrDefault(formData, "saveNeeded");

            if (!string.IsNullOrEmpty(saveNeeded) && saveNeeded.ToLower() == "true")
            {
                LorvinoDescriptor.LorvinoState.XmlSaveNeeded = true;
                LorvinoDescriptor.LorvinoState.PreviewSaveNeeded = true;
            }

            return GetEmptyJsonResponse();
        }

        /// <summary>
        /// The result is lowercased before lookup, so Completed and completed both match. An empty
        /// or unknown value gets a plain empty response. A known value gets empty JSON, and only
        /// completed clears both pending-save flags; after cancelled or failed they stay set.
        /// </summary>
        private CefRequestResponse HandleSavingLorvinoBeforeClosing(CefRequest request)
        {
            var formData = GetFormData(request.PostData);
            var result = GetValueOrDefault(formData, "result");

            if (string.IsNullOrEmpty(result))
            {
                return GetEmptyResponse();
            }

            if (!SaveLorvinoBeforeClosingResultMapping.ContainsKey(result.ToLower()))
            {
                return GetEmptyResponse();
            }

            if (SaveLorvinoBeforeClosingResultMapping[result.ToLower()] == SaveLorvinoBeforeClosingResult.Completed)
            {
                LorvinoDescriptor.LorvinoState.XmlSaveNeeded = false;
                LorvinoDescriptor.LorvinoState.PreviewSaveNeeded = false;
            }

            return GetEmptyJsonResponse();
        }

        private CefRequestResponse SaveLorvinoTitle(CefRequest request)
        {
            var formData = GetFormData(request.PostData);

            // Only a title edit is handled. An empty form, or a field value other than title
            // (including a missing field), gets an empty response and changes nothing.
            if (formData.Count == 0 || formData["field"] != "title")
            {
                return GetEmptyResponse();
            }

            var title = formData["value"];
            var lid = Lid.Create(formData["id"]);

            if (string.IsNullOrEmpty(title) || !lid.IsValid())
            {
                return GetEmptyResponse();
            }

            var lorvinoDescriptor = lorvinoDescriptorFilter.GetLorvinoDescriptorByLid(lid);

            if (lorvinoDescriptor == null)
            {
                return GetEmptyResponse();
            }

            // An unchanged title answers OK and does nothing else. A changed title is stored on
            // the descriptor at once. IsRenamed and the remote rename apply only when the Oid is
            // valid, and OK is returned without waiting for the rename to finish.
            if (lorvinoDescriptor.Title != title)
            {
                lorvinoDescriptor.Title = title;

                if (lorvinoDescriptor.Oid.IsValid())
                {
                    lorvinoDescriptor.IsRenamed = true;
                    lorvinoDescriptorSyncManager.RenameRemoteLorvinoAsync(lorvinoDescriptor);
                }
            }

            return "OK".ToResponse();
        }

        /// <summary>
        /// The raw post body goes to the preview uploader under the Oid when coedit is enabled and
        /// online, and otherwise to the local thumbnail cache under the Lid. In both cases the
        /// largest thumbnail is then also written locally. PreviewSaveNeeded is cleared once these
        /// awaits complete.
        /// </summary>
        private async Task<CefRequestResponse> ProcessSavePreviewRequestAsync(CefRequest request, string[] matchedGroups)
        {
            var postDataContent = GetPostDataContent(request.PostData);

            if (LorvinoDescriptor.LorvinoState.IsCoeditEnabledAndOnline)
            {
                await previewUploaderService.UploadAsync(LorvinoDescriptor.Oid, postDataContent, System.Threading.CancellationToken.None);
            }
            else
            {
                await thumbnailImageCache.SaveThumbnailsPostDataAsync(LorvinoDescriptor.Lid, postDataContent);
            }

            await SaveHighestResolutionPreview(request, LorvinoDescriptor);

            LorvinoDescriptor.LorvinoState.PreviewSaveNeeded = false;

            return GetEmptyJsonResponse();
        }

        /// <summary>
        /// Candidates are the values whose keys start with data, skipping null keys and empty
        /// values. They are tried longest first, since a longer base64 string holds more bytes.
        /// Example: data_small has 4,000 characters and data_large has 12,000, so data_large is
        /// decoded and saved first, and data_small is tried only if that save returns no path.
        /// </summary>
        private async Task SaveHighestResolutionPreview(CefRequest request, LorvinoDescriptor lorvinoDescriptor)
        {
            var formData = GetFormData(request.PostData);

            var allThumbnailData = formData.AllKeys
                                       .Where(p => p != null && p.StartsWith("data"))
                                       .Select(p => formData[p])
                                       .Where(p => !string.IsNullOrEmpty(p))
                                       .OrderByDescending(p => p.Length);

            foreach (var thumbnailData in allThumbnailData)
            {
                // Text that is not valid base64 makes FromBase64String throw a FormatException,
                // which leaves the loop and reaches the caller.
                var thumbnailBytes = System.Convert.FromBase64String(thumbnailData);
                var localPreviewPath = await thumbnailImageCache.SavePreviewThumbnailAsync(lorvinoDescriptor.Lid, thumbnailBytes);

                // A non-null path means the preview was stored, so smaller candidates are skipped.
                // If every save returns null, no preview path is produced.
                if (localPreviewPath != null)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// A GET is the editor's storage read, answered with the stored presentation. A save's
        /// form field holds the zipped XML as base64. An empty or whitespace payload is answered
        /// with an empty JSON response and saves nothing.
        /// </summary>
        private async Task<CefRequestResponse> ProcessSaveZuiLorvinoRequestAsync(CefRequest request, string[] matchedGroups)
        {
            if (request.IsGetRequest())
            {
                return (await lorvinoStore.GetLorvinoXmlContent(LorvinoDescriptor.Lid)).ToResponse();
            }

            var formData = GetFormData(request.PostData);
            // A missing field yields null, which the whitespace check treats like an empty
            // payload.
            var lorvinoXmlBase64 = formData["b64_zipped_xml_content"];

            if (string.IsNullOrWhiteSpace(lorvinoXmlBase64))
            {
                return GetEmptyJsonResponse();
            }

            // On the online path the server assigns the version. On the local path the known
            // online version is bumped here.
            return LorvinoDescriptor.LorvinoState.IsCoeditEnabledAndOnline
                ? await SaveLorvinoXmlOnlineAsync(lorvinoXmlBase64)
                : await SaveLorvinoXmlOfflineAsync(lorvinoXmlBase64);
        }

        /// <summary>
        /// The XML is uploaded first, and only a valid result leads to local work, built with the
        /// server's Version. Hash is set before the local write, so it changes even if
        /// SaveLorvinoXmlAsync returns false. The flags, stored version and LastModifiedAt change
        /// only when that write succeeds.
        /// </summary>
        private async Task<CefRequestResponse> SaveLorvinoXmlOnlineAsync(string lorvinoXmlBase64)
        {
            var result = await lorvinoXmlService.UploadLorvinoXmlAsync(LorvinoDescriptor.Oid, lorvinoXmlBase64);
            if (result.IsValidResult())
            {
                var newVersion = result.Content.Version;
                var lorvinoXml = lorvinoXmlProcessor.CreateLorvinoXml(lorvinoXmlBase64, result.Content.Version);
                LorvinoDescriptor.Hash = lorvinoXml.Hash;

                if (await lorvinoStore.SaveLorvinoXmlAsync(LorvinoDescriptor.Lid, lorvinoXml.Xml)) 
                {
                    LorvinoDescriptor.LorvinoState.SaveNeededByCollabCommand = false;

                    await lorvinoStore.SaveLorvinoDescriptorAfterUploadAsync(LorvinoDescriptor, newVersion, lorvinoXml.Hash);

                    LorvinoDescriptor.LastModifiedAt = DateTimeExtensions.NowBudapestLocalTime();
                    LorvinoDescriptor.LorvinoState.XmlSaveNeeded = false;
                }
            }

            // The server's reply text is passed back to the editor whether or not the local save
            // worked. When there is no reply text, the editor gets empty JSON.
            return result.ContentAsString != null ? result.ContentAsString.ToResponse() : GetEmptyJsonResponse();
        }

        /// <summary>
        /// The next version is taken as OnlineVersion + 1. With OnlineVersion 7, the XML is built
        /// as version 8: success answers status 200 with version 8, and any failure answers 500
        /// with version 7.
        /// </summary>
        private async Task<CefRequestResponse> SaveLorvinoXmlOfflineAsync(string lorvinoXmlBase64)
        {
            var oldVersion = LorvinoDescriptor.OnlineVersion;
            var newVersion = LorvinoDescriptor.OnlineVersion + 1;

            var lorvinoXml = lorvinoXmlProcessor.CreateLorvinoXml(lorvinoXmlBase64, newVersion);

            if (await lorvinoStore.SaveLorvinoXmlAsync(LorvinoDescriptor.Lid, lorvinoXml.Xml))
            {
                LorvinoDescriptor.Hash = lorvinoXml.Hash;

                if (await lorvinoStore.SaveLorvinoDescriptorAsync(LorvinoDescriptor))
                {
                    LorvinoDescriptor.LorvinoState.SaveNeededByCollabCommand = false;

                    // A priority sync is queued only when the connection is up and coedit is off.
                    // Offline saves and coedit sessions that are offline queue nothing here.
                    if (connectionHealthChecker.IsOnline && !LorvinoDescriptor.LorvinoState.IsCoeditEnabled)
                    {
                        await syncManager.AddPrioritySynchronizationAsync(LorvinoDescriptor);
                    }

                    LorvinoDescriptor.LastModifiedAt = DateTimeExtensions.NowBudapestLocalTime();
                    LorvinoDescriptor.LorvinoState.XmlSaveNeeded = false;

                    return GetSaveSuccessfulResponse(newVersion);
                }

                // The XML is already written, but the descriptor save failed, so the old version
                // is reported and XmlSaveNeeded stays set.
                return GetSaveFailedResponse(oldVersion);
            }
            return GetSaveFailedResponse(oldVersion);
        }

        /// <summary>
        /// Doubled braces are literal braces in string.Format, so version 8 gives {"status_code":
        /// 200, "version": 8}.
        /// </summary>
        private static CefRequestResponse GetSaveSuccessfulResponse(uint newVersion)
        {
            const string responseFormat = "{{\"status_code\": {0}, \"version\": {1}}}";
            var result = string.Format(responseFormat, 200, newVersion);
            return result.ToResponse();
        }

        private static CefRequestResponse GetSaveFailedResponse(uint oldVersion)
        {
            const string responseFormat = "{{\"status_code\": {0}, \"version\": {1}}}";
            var result = string.Format(responseFormat, 500, oldVersion);
            return result.ToResponse();
        }

        /// <summary>
        /// The keys are lowercase because the closing handler lowercases the incoming result before
        /// lookup.
        /// </summary>
        private static readonly Dictionary<string, SaveLorvinoBeforeClosingResult> SaveLorvinoBeforeClosingResultMapping = new Dictionary<string, SaveLorvinoBeforeClosingResult>
        {
            {"completed", SaveLorvinoBeforeClosingResult.Completed},
            {"cancelled", SaveLorvinoBeforeClosingResult.Cancelled},
            {"failed", SaveLorvinoBeforeClosingResult.Failed}
        };
    }
}
