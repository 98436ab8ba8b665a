/*
 * Answers requests from an embedded CEF browser page for media insertion, so that file browsing,
 * insertion checks, uploads, server-side conversion and serving of inserted media are handled in
 * the desktop process instead of reaching the network as-is. Incoming URLs are routed through the
 * mappings built in CreateOrderedUrlMappings, in the order listed, to the handler methods. An
 * upload starts in InsertMediaFileInit, which registers a pending upload by id and rewrites
 * service URLs in the returned token to app-generated URLs, so the page's next requests come back
 * here. InsertMediaFile then stores or uploads the file, and InsertMediaFileSucceeded finalizes
 * it. Conversion tokens move through pendingConversions from StartConversion to CheckConversion to
 * FinishConversion, and finished media are recorded so later requests for their URLs are served
 * locally or downloaded. Requests to open a file dialog are pushed to subscribers through a Rx
 * subject.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using NorbeTia.Interfaces;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Models.Tokens;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Desktop.Utils;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using JalleRio.Windows.Common.Interfaces.Media;
using JalleRio.Windows.Common.Interfaces.IO;
using NorbeTia.Utils.Cef.Models;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    public class FlashMediaInserter : BaseResourceLoaderWithUrlMapping, IFlashMediaInserter
    {
        /// <summary>
        /// Extensions that can be inserted without server conversion. The set ignores case, so
        /// "PHOTO.JPG" counts as supported. Any other extension needs a connection and online
        /// conversion.
        /// </summary>
        private static readonly HashSet<string> LocallySupportedExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".jpg", ".jpeg", ".jpe", ".gif", ".png", ".flv", ".f4v", ".m4v", ".swf", ".xml", ".mp4", ".mp3"
        };

        private readonly IFileManager fileManager;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly ISerializationHelper serializationHelper;
        private readonly ITranslationManager translationManager;
        private readonly IDummyEditorTokenGenerator editorTokenGenerator;
        private readonly IMediaStore mediaStore;
        private readonly IMediaManager mediaManager;
        private readonly IMediaUploaderService mediaUploaderService;
        private readonly IConversionService conversionService;
        private readonly IMediaUploadUtility mediaUploadUtility;
        private readonly ICoreDialogDisplayer dialogDisplayer;
        private readonly IVideoThumbnailUrlProvider thumbnailProvider;
        private readonly IBinaryDownloaderService binaryDownloader;
        private readonly IMediaUploadFileProvider mediaUploadFileProvider;
        /// <summary>
        /// Publishes one FileDialogInformation per browse request. BrowseForMediaAsync waits until
        /// a subscriber has filled in the selection.
        /// </summary>
        private readonly Subject<FileDialogInformation> fileDialogObserver;
        /// <summary>
        /// Becomes true once the user accepts online conversion in CheckFileInsertionAllowed. It is
        /// never reset here, so the question is asked at most once per instance.
        /// </summary>
        private bool isOnlineConversionAllowed;
        /// <summary>
        /// Uploads keyed by EditorMediaUploadFile.Id. An entry is added in InsertMediaFileInit,
        /// looked up by the upload and drag-and-drop handlers, and removed in
        /// InsertMediaFileSucceeded.
        /// </summary>
        private Dictionary<string, EditorMediaUploadFile> pendingUploads;
        /// <summary>
        /// Ids of uploads whose path is exactly "chart.pdf". They are added when the upload is
        /// posted and removed on success.
        /// </summary>
        private HashSet<string> pendingChartUploads;
        /// <summary>
        /// Maps a local media URL to the file path in the media store. The first URL mapping serves
        /// these URLs straight from disk.
        /// </summary>
        private Dictionary<string, string> insertedMediaFiles;
        /// <summary>
        /// Holds two kinds of keys: generated conversion-init URLs, and conversion job ids. For a
        /// job id, the value is replaced as the job moves from the status token to the finish
        /// token.
        /// </summary>
        private Dictionary<string, MediaConversionToken> pendingConversions;
        /// <summary>
        /// Unified media URL mapped to the original local file path. It is filled for coedit
        /// uploads that were finalized online without conversion.
        /// </summary>
        private Dictionary<string, string> insertedNotConvertedOnlineMediaFiles;
        /// <summary>
        /// Unified media URL mapped to the entity, for media returned by a finished conversion.
        /// They must be downloaded before they can be served.
        /// </summary>
        private Dictionary<string, MediaEntity> insertedConvertedMediaFiles;
        /// <summary>
        /// Download-in-progress flags per unified URL. They stop concurrent browser requests for
        /// the same converted media from starting parallel downloads.
        /// </summary>
        private ConcurrentDictionary<string, bool> convertedMediaFileIsDownloading;

        /// <summary>
        /// Stores the injected services and starts with empty tracking collections, so all upload
        /// and conversion state lives only as long as this instance.
        /// </summary>
        public FlashMediaInserter(ICefRequestResponseFactory cefRequestResponseFactory, IFileManager fileManager, IConnectionHealthChecker connectionHealthChecker,
            ISerializationHelper serializationHelper, ITranslationManager translationManager, IDummyEditorTokenGenerator editorTokenGenerator,
            IMediaStore mediaStore, IMediaManager mediaManager, IMediaUploaderService mediaUploaderService, IConversionService conversionService,
            IMediaUploadUtility mediaUploadUtility, ICoreDialogDisplayer dialogDisplayer, IVideoThumbnailUrlProvider thumbnailProvider,
            IBinaryDownloaderService binaryDownloader, IMediaUploadFileProvider mediaUploadFileProvider)
            : base(cefRequestResponseFactory)
        {
            this.fileManager = fileManager;
            this.connectionHealthChecker = connectionHealthChecker;
            this.serializationHelper = serializationHelper;
            this.translationManager = translationManager;
            this.editorTokenGenerator = editorTokenGenerator;
            this.mediaStore = mediaStore;
            this.mediaManager = mediaManager;
            this.mediaUploaderService = mediaUploaderService;
            this.conversionService = conversionService;
            this.mediaUploadUtility = mediaUploadUtility;
            this.dialogDisplayer = dialogDisplayer;
            this.thumbnailProvider = thumbnailProvider;
            this.binaryDownloader = binaryDownloader;
            this.mediaUploadFileProvider = mediaUploadFileProvider;
            fileDialogObserver = new Subject<FileDialogInformation>();
            pendingUploads = new Dictionary<string, EditorMediaUploadFile>();
            pendingChartUploads = new HashSet<string>();
            insertedMediaFiles = new Dictionary<string, string>();
            pendingConversions = new Dictionary<string, MediaConversionToken>();
            insertedConvertedMediaFiles = new Dictionary<string, MediaEntity>();
            insertedNotConvertedOnlineMediaFiles = new Dictionary<string, string>();
            convertedMediaFileIsDownloading = new ConcurrentDictionary<string, bool>();
        }

        /// <summary>
        /// The order of the mappings below matters. URLs already inserted locally are checked
        /// first, so they are served from disk before any other rule applies. The open-ended
        /// IsInsertedOnlineMedia test is last, so it only sees requests the earlier rules did not
        /// claim. Generated conversion-init URLs share the prefix of the search-image URL, but they
        /// carry a GUID suffix. The exact search-image mapping therefore does not take them, and
        /// the pendingConversions check does.
        /// </summary>
        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            return new UrlMappingBase[]
            {
                new CustomUrlActionMapping(x => insertedMediaFiles.ContainsKey(x.Url), x => fileManager.ReadAllBytes(insertedMediaFiles[x.Url]).ToResponse()),
                new ExactUrlTaskMapping("https://interop_service/file_browse/", BrowseForMediaAsync),
                new ExactUrlTaskMapping("https://media.example/api/v1/job/", InsertMediaFileInit),
                new StartsWithUrlActionMapping("https://interop_service/file_load/", LoadMedia),
                new StartsWithUrlActionMapping("https://interop_service/insertion_allowed/", CheckFileInsertionAllowed),

                new RegexUrlTaskMapping(AppGeneratedRequestUrls.MediaUploadUrlRegex, InsertMediaFile),
                new RegexUrlTaskMapping(AppGeneratedRequestUrls.MediaUploadSuccessUrlRegex, InsertMediaFileSucceeded),
                new CustomUrlTaskMapping(x => pendingConversions.ContainsKey(x.Url), StartConversion),
                new RegexUrlTaskMapping(AppGeneratedRequestUrls.MediaConversionProgressUrlRegex, CheckConversion),
                new RegexUrlTaskMapping(AppGeneratedRequestUrls.MediaConversionFinishUrlRegex, FinishConversion),
                new ExactUrlTaskMapping("https://conversionservice.example/api/v1/job/init/", InsertSearchImage),
                new RegexUrlTaskMapping(AppGeneratedRequestUrls.S3UploadProxyServerUrlForDragAndDrop, DropFile),

                new StartsWithUrlActionMapping("https://interop_service/insertion_allowed/", CheckFileInsertionAllowed),

                new PartialUrlTaskMapping(".ytimg.com", HandleYoutubeRequest),

                new CustomUrlTaskMapping(IsInsertedOnlineMedia, DownloadIfInsertedOnlineMedia),
            };
        }

        /// <summary>
        /// The "filters" form value defaults to "*.*", and "*." is turned into "." before
        /// translation. For example, "*.jpg;*.png" becomes ".jpg;.png". The awaited task finishes
        /// when the subscriber completes SelectedFilesStream, and yields its last value. With no
        /// files, the response stays a cancel action.
        /// </summary>
        private async Task<CefRequestResponse> BrowseForMediaAsync([NotNull] CefRequest request)
        {
            NameValueCollection formData = GetFormData(request.PostData);
            string filters = formData["filters"] ?? "*.*";
            bool isMulti = formData["multiple"] == "1";

            string dialogfilters = translationManager.GetTranslatedFileExtensionFilter(filters.Replace("*.", "."));

            // Default reply, used when the dialog yields null or an empty array.
            string jsonResult = "{\"status_code\": 200, \"action\": \"cancel\"}";

            var fileDialogInformation = new FileDialogInformation()
            {
                Filter = dialogfilters,
                IsMultipleSelectionEnabled = true,
            };
            fileDialogObserver.OnNext(fileDialogInformation);

            string[] files = await fileDialogInformation.SelectedFilesStream.ToTask();
            if (files != null && files.Length > 0)
            {
                // Each selected file is sent back together with its size, read through fileManager
                // at this point.
                var selectedFiles = files.Select(fileName => new FlashFileReference(fileName, fileManager.GetFileSize(fileName))).ToArray();
                var result = new FlashFileBrowseResult(selectedFiles);
                jsonResult = serializationHelper.Serialize(result);
            }
            return jsonResult.ToResponse();
        }

        /// <summary>
        /// Returns the raw bytes of the file named by the "path" query value. Without that value,
        /// the response is empty.
        /// </summary>
        private CefRequestResponse LoadMedia([NotNull] CefRequest request)
        {
            string url = request.Url;
            string filePath = GetQueryStringValue(url, "path");

            if (filePath != null)
            {
                return fileManager.ReadAllBytes(filePath).ToResponse();
            }

            return GetEmptyResponse();
        }

        /// <summary>
        /// Rules are checked in this order. Offline with an extension that needs conversion:
        /// refused, with "No connection" and an error dialog. A supported extension, an earlier
        /// consent, or a Lorvino that is not local: allowed. Otherwise the user is asked. For
        /// example, an unsupported ".avi" while online with a local Lorvino shows the question the
        /// first time. After a yes, a second ".avi" is allowed without asking. A no returns not
        /// allowed with an empty error message.
        /// </summary>
        private CefRequestResponse CheckFileInsertionAllowed([NotNull] CefRequest request)
        {
            string url = request.Url;
            string fileName = GetQueryStringValue(url, "fileName");
            if (fileName == null)
            {
                return GetEmptyResponse();
            }

            string extension = Path.GetExtension(fileName);
            bool isLocallySupported = LocallySupportedExtensions.Contains(extension);
            bool isAllowed = false;
            string errorMessage = "";
            if (!connectionHealthChecker.IsOnline
                && !isLocallySupported)
            {
                errorMessage = "No connection";
                dialogDisplayer.ShowInsertMediaWithConversionOfflineErrorMessage(LorvinoDescriptor.Lid);
            }
            else if (isLocallySupported || isOnlineConversionAllowed || !LorvinoDescriptor.IsCurrentlyLocal())
            {
                isAllowed = true;
            }
            else if (dialogDisplayer.ShowInsertMediaWithConversionAllowedQuestion(LorvinoDescriptor.Lid).IsAllowed)
            {
                isAllowed = true;
                isOnlineConversionAllowed = true;
            }

            var result = new FlashFileInsertAllowedResult(isAllowed, errorMessage);
            return serializationHelper.Serialize(result).ToResponse();
        }

        /// <summary>
        /// Registers the file before any bytes arrive. An empty filename gives an empty JSON reply.
        /// A missing or non-numeric size leaves fileSize at 0, because TryParse assigns zero on
        /// failure. Logos never need conversion, even with an unsupported extension.
        /// </summary>
        private async Task<CefRequestResponse> InsertMediaFileInit([NotNull] CefRequest request)
        {
            NameValueCollection formData = GetFormData(request.PostData);
            string fileName = formData["filename"];
            string size = formData["size"];
            bool isLogo = formData["logo"] == "1";
            if (string.IsNullOrEmpty(fileName))
            {
                return GetEmptyJsonResponse();
            }
            long fileSize;
            long.TryParse(size, out fileSize);
            string extension = Path.GetExtension(fileName);
            bool isLocallySupported = LocallySupportedExtensions.Contains(extension);
            string mimeType = MimeMappings.GetMimeType(fileName);
            var uploadFile = new EditorMediaUploadFile
            {
                Path = fileName,
                Name = Path.GetFileName(fileName),
                Size = fileSize,
                MimeType = mimeType,
                IsConversionNeeded = !isLogo && !isLocallySupported
            };
            // The local media URL ends with the upload id followed by the original extension. This
            // is what the offline path returns as Location and records in insertedMediaFiles.
            uploadFile.MediaUrl = $"http://local.media.example/{uploadFile.Id}{extension}";
            pendingUploads[uploadFile.Id] = uploadFile;

            // The service is involved when conversion is needed or coediting is online. Otherwise
            // a success token is generated locally and no network call is made.
            if (uploadFile.IsConversionNeeded || LorvinoDescriptor.LorvinoState.IsCoeditEnabledAndOnline)
            {
                var result = await mediaUploaderService.InitializeUploadAsync(uploadFile);
                if (result.Content != null)
                {
                    MediaUploadInitResult initResult = result.Content;
                    uploadFile.UploadToken = initResult;

                    string tokenUrl = initResult.CompletionToken.Url;
                    string uploadUrl = initResult.UploadUrl;
                    // The URLs are swapped only while serializing, so the page receives
                    // app-generated URLs that carry the upload id. They route its upload to
                    // InsertMediaFile and its completion call to InsertMediaFileSucceeded.
                    // Restoring them afterwards matters because uploadFile.UploadToken is this
                    // same object and must keep the service URLs for the later upload and finalize
                    // calls.
                    initResult.CompletionToken.Url = string.Format(AppGeneratedRequestUrls.MediaUploadSuccessUrl, uploadFile.Id);
                    initResult.UploadUrl = string.Format(AppGeneratedRequestUrls.MediaUploadUrl, uploadFile.Id);
                    string returnedValue = serializationHelper.Serialize(initResult);
                    initResult.CompletionToken.Url = tokenUrl;
                    initResult.UploadUrl = uploadUrl;
                    return returnedValue.ToResponse();
                }
                else
                {
                    // When the service gave no parsed content, its raw body is passed back to the
                    // page unchanged.
                    return result.ContentAsString.ToResponse();
                }
            }
            else
            {
                return editorTokenGenerator.GenerateMediaUploadSuccessTokenWithoutConversionJson(uploadFile).ToResponse();
            }
        }

        /// <summary>
        /// The URL pattern must yield exactly one captured value, the upload id. Any other count,
        /// or an unknown id, gives an empty response.
        /// </summary>
        private async Task<CefRequestResponse> InsertMediaFile([NotNull] CefRequest request, [NotNull] string[] matchedGroups)
        {
            EditorMediaUploadFile uploadFile;
            if (matchedGroups.Length != 1 || !pendingUploads.TryGetValue(matchedGroups[0], out uploadFile))
            {
                return GetEmptyResponse();
            }
            return await InsertMediaFile(request, uploadFile);
        }

        /// <summary>
        /// A temporary file may be created from the posted body first, so the later upload or store
        /// step can read the content. The decision between upload and local insert uses the same
        /// condition as InsertMediaFileInit, so both steps take the same path for a given file.
        /// </summary>
        private async Task<CefRequestResponse> InsertMediaFile([NotNull] CefRequest request, [NotNull] EditorMediaUploadFile uploadFile)
        {
            if (uploadFile.Path == "chart.pdf")
            {
                pendingChartUploads.Add(uploadFile.Id);
            }
            mediaUploadFileProvider.CreateTemporaryFileIfPostDataContainsFileContent(request.PostData, uploadFile, LorvinoDescriptor.Lid);
            if (uploadFile.IsConversionNeeded || LorvinoDescriptor.LorvinoState.IsCoeditEnabledAndOnline)
            {
                return await InsertMediaFileWithUpload(uploadFile);
            }

            if (InsertMediaWithoutUpload(request, uploadFile))
            {
                // On the local path, the page gets a storage-style PostResponse XML. Its Location
                // is the local media URL and its Key is the upload id plus the extension; the
                // bucket and ETag are fixed values.
                return string.Format("<PostResponse><Location>{0}</Location><Bucket>0103.static.example</Bucket><Key>{1}</Key>" +
                                        "<ETag>\"e94d6cf5026f2d10d5b7afd07d99f20a\"</ETag></PostResponse>", uploadFile.MediaUrl,
                                        uploadFile.Id + Path.GetExtension(uploadFile.Path)).ToResponse();
            }
            return GetEmptyResponse();
        }

        /// <summary>
        /// Creates a media entity for the local URL and copies the file into the media store. On
        /// success it records URL to stored path, so the first URL mapping can serve it. It returns
        /// false when nothing was stored.
        /// </summary>
        private bool InsertMediaWithoutUpload([NotNull] CefRequest request, [NotNull] EditorMediaUploadFile uploadFile)
        {
            MediaEntity mediaEntity = mediaManager.CreateMediaEntity(uploadFile.MediaUrl);
            string insertFilePath = SaveMediaFileToLocalStore(request, uploadFile.Path, mediaEntity);
            if (insertFilePath != null)
            {
                insertedMediaFiles.Add(uploadFile.MediaUrl, insertFilePath);
                return true;
            }
            return false;
        }

        /// <summary>
        /// If the upload fails, the service body is relayed as-is. On success, MediaUrl is replaced
        /// with the location the service returned, and the reply carries status 201 Created.
        /// </summary>
        private async Task<CefRequestResponse> InsertMediaFileWithUpload([NotNull] EditorMediaUploadFile uploadFile)
        {
            ServiceRequestResult<FileUploadResult> result = await mediaUploaderService.UploadAsync(uploadFile, uploadFile.UploadToken);

            if (!result.IsValidResult())
            {
                return result.ContentAsString.ToResponse();
            }
            uploadFile.MediaUrl = result.Content.Location;
            var details = new CefRequestResponseDetails { StatusCode = HttpStatusCode.Created };
            return result.ContentAsString.ToResponse(details);
        }

        /// <summary>
        /// Only rooted paths are copied into the store. A bare name such as "chart.pdf" is not
        /// rooted and yields null, so InsertMediaWithoutUpload reports failure.
        /// </summary>
        private string SaveMediaFileToLocalStore([NotNull] CefRequest request, [NotNull] string mediaFile, [NotNull] MediaEntity mediaEntity)
        {
            if (Path.IsPathRooted(mediaFile))
            {
                return mediaStore.AddLocalMediaFile(LorvinoDescriptor.Lid, mediaFile, mediaEntity);
            }
            return null;
        }

        /// <summary>
        /// Pending state and any temporary file are cleared before finalizing, so the entry is gone
        /// even if finalizing then fails. The branch order matches the earlier steps: first
        /// conversion, then online coedit, then the offline result.
        /// </summary>
        private async Task<CefRequestResponse> InsertMediaFileSucceeded([NotNull] CefRequest ignored, [NotNull] string[] matchedGroups)
        {
            EditorMediaUploadFile uploadFile;
            if (matchedGroups.Length == 1 && pendingUploads.TryGetValue(matchedGroups[0], out uploadFile))
            {
                pendingChartUploads.Remove(uploadFile.Id);
                mediaUploadFileProvider.DeleteTemporaryFileIfAny(uploadFile, LorvinoDescriptor.Lid);
                pendingUploads.Remove(uploadFile.Id);

                if (uploadFile.IsConversionNeeded)
                {
                    return await FinalizeMediaUploadWithConversion(uploadFile);
                }

                if (LorvinoDescriptor.LorvinoState.IsCoeditEnabledAndOnline)
                {
                    return await FinalizeMediaUploadWithoutConversionOnline(uploadFile);
                }
                return FinalizeMediaUploadWithoutConversionOffline(uploadFile);
            }
            return GetEmptyResponse();
        }

        /// <summary>
        /// Finalizes with the service. On success, the returned media URL is recorded against the
        /// original local path, so a later request for it is answered from the local file by
        /// DownloadIfInsertedOnlineMedia. The service body is relayed whether or not it succeeded.
        /// </summary>
        private async Task<CefRequestResponse> FinalizeMediaUploadWithoutConversionOnline([NotNull] EditorMediaUploadFile uploadFile)
        {
            var result = await mediaUploaderService.FinalizeUploadAsync<MediaUploadResult>(uploadFile, uploadFile.UploadToken);
            if (result.IsValidResult())
            {
                MediaEntity mediaEntity = mediaManager.CreateMediaEntity(result.Content.MediaUrl);
                if (mediaEntity != null)
                {
                    mediaEntity.MediaState = MediaState.Converted;
                    insertedNotConvertedOnlineMediaFiles[mediaEntity.UnifiedUrl] = uploadFile.Path;
                }
            }
            return result.ContentAsString.ToResponse();
        }

        /// <summary>
        /// No service call here. A success result is built locally with a new 32-character hex id
        /// and the local media URL, and shaped like the online reply.
        /// </summary>
        private CefRequestResponse FinalizeMediaUploadWithoutConversionOffline([NotNull] EditorMediaUploadFile uploadFile)
        {
            var result = new MediaUploadResult
            {
                IsSucceeded = true,
                StatusCode = (int)HttpStatusCode.OK,
                MediaId = Guid.NewGuid().ToString("N"),
                MediaUrl = uploadFile.MediaUrl,
                MimeType = uploadFile.MimeType,
                OriginalFileName = uploadFile.Name
            };
            return serializationHelper.Serialize(result).ToResponse();
        }

        /// <summary>
        /// When the service returns a conversion token, the reply is rewritten so the page's next
        /// call goes to a generated URL; otherwise the raw body is relayed.
        /// </summary>
        private async Task<CefRequestResponse> FinalizeMediaUploadWithConversion([NotNull] EditorMediaUploadFile uploadFile)
        {
            ServiceRequestResult<MediaUploadResultWithConversionToken> result = await mediaUploaderService.FinalizeUploadAsync<MediaUploadResultWithConversionToken>(uploadFile, uploadFile.UploadToken);
            if (result.Content != null)
            {
                return StoreConversionInitTokenAndSerializeWithGeneratedUrl(result.Content).ToResponse();
            }
            return result.ContentAsString.ToResponse();
        }

        /// <summary>
        /// The generated URL is the conversion-init prefix plus a new GUID. It keys the real token
        /// in pendingConversions, which lets StartConversion find the token when the page posts to
        /// it. The token's own URL is swapped only for serialization and then restored, so the
        /// stored token keeps the service URL.
        /// </summary>
        private string StoreConversionInitTokenAndSerializeWithGeneratedUrl([NotNull] MediaUploadResultWithConversionToken result)
        {
            string uniqueUrlForConversionToken = "https://conversionservice.example/api/v1/job/init/" + Guid.NewGuid().ToString("N");

            string backupConversionTokenUrl = result.ConversionToken.Url;
            pendingConversions[uniqueUrlForConversionToken] = result.ConversionToken;
            result.ConversionToken.Url = uniqueUrlForConversionToken;
            string returnedString = serializationHelper.Serialize(result);
            result.ConversionToken.Url = backupConversionTokenUrl;

            return returnedString;
        }

        /// <summary>
        /// Starts a conversion from the posted bytes alone, with no upload token. A request without
        /// a body gets an empty response.
        /// </summary>
        private async Task<CefRequestResponse> InsertSearchImage([NotNull] CefRequest request)
        {
            byte[] fileContent = GetPostDataContent(request.PostData);
            if (fileContent == null)
            {
                return GetEmptyResponse();
            }

            var result = await conversionService.StartConversionAsync(fileContent);
            if (result.Content != null)
            {
                return StoreConversionProgressTokenAndSerializeWithGeneratedUrl(result.Content).ToResponse();

            }
            return result.ContentAsString.ToResponse();
        }

        /// <summary>
        /// Looks up the token by the full request URL, which is the generated init URL. It sends
        /// the posted bytes with the token, and on success hands back a progress token that points
        /// here.
        /// </summary>
        private async Task<CefRequestResponse> StartConversion([NotNull] CefRequest request)
        {
            string requestUrl = request.Url;
            MediaConversionToken conversionToken;
            if (pendingConversions.TryGetValue(requestUrl, out conversionToken))
            {
                byte[] fileContent = GetPostDataContent(request.PostData);
                var result = await conversionService.StartConversionAsync(conversionToken, fileContent);
                if (result.Content != null)
                {
                    return StoreConversionProgressTokenAndSerializeWithGeneratedUrl(result.Content).ToResponse();

                }
                return result.ContentAsString.ToResponse();
            }
            return GetEmptyResponse();
        }

        /// <summary>
        /// The status token is stored under the job id. The progress URL embeds that job id, so the
        /// CheckConversion pattern captures it back and finds the token.
        /// </summary>
        private string StoreConversionProgressTokenAndSerializeWithGeneratedUrl(MediaConversionInitResult result)
        {
            pendingConversions[result.JobId] = result.ConversionStatusToken;
            string uniqueUrlForProgressApi = string.Format(AppGeneratedRequestUrls.MediaConversionProgressUrl, result.JobId);
            string originalTokenUrl = result.ConversionStatusToken.Url;
            result.ConversionStatusToken.Url = uniqueUrlForProgressApi;
            string serializedString = serializationHelper.Serialize(result);
            result.ConversionStatusToken.Url = originalTokenUrl;
            return serializedString;
        }

        /// <summary>
        /// The first captured value is the job id. While the job runs, the service body is relayed
        /// as-is. Once a finish token appears, it is stored and exposed through a generated finish
        /// URL instead. Replies always carry a JSON MIME type.
        /// </summary>
        private async Task<CefRequestResponse> CheckConversion([NotNull] CefRequest request, [NotNull] string[] matchedGroups)
        {
            if (matchedGroups.Length > 0)
            {
                string jobId = matchedGroups[0];
                MediaConversionToken conversionProgressToken;
                if (pendingConversions.TryGetValue(jobId, out conversionProgressToken))
                {
                    var details = new CefRequestResponseDetails { MimeType = "application/json" };
                    var result = await conversionService.CheckConversionAsync(conversionProgressToken, System.Threading.CancellationToken.None);
                    if (result.Content != null)
                    {
                        string stringToReturn = result.Content.ConversionFinishedToken != null
                                ? StoreConversionFinishTokenAndSerializeWithGeneratedUrl(jobId, result.Content)
                                : result.ContentAsString;
                        return stringToReturn.ToResponse(details);
                    }

                    return result.ContentAsString.ToResponse(details);
                }
            }
            return GetEmptyResponse();
        }

        /// <summary>
        /// Replaces the job's status token with the finish token under the same job id. The
        /// generated finish URL embeds the job id, so FinishConversion can look the token up.
        /// </summary>
        private string StoreConversionFinishTokenAndSerializeWithGeneratedUrl(string jobId, MediaConversionProgressResult result)
        {
            pendingConversions[jobId] = result.ConversionFinishedToken;
            string uniqueUrlForProgressApi = string.Format(AppGeneratedRequestUrls.MediaConversionFinishUrl, jobId);
            string originalConversionFinishedTokenUrl = result.ConversionFinishedToken.Url;
            result.ConversionFinishedToken.Url = uniqueUrlForProgressApi;
            string serializedString = serializationHelper.Serialize(result);
            result.ConversionFinishedToken.Url = originalConversionFinishedTokenUrl;
            return serializedString;
        }

        /// <summary>
        /// Forwards the posted form fields to the service. Each returned entry that maps to a media
        /// entity is marked Converted and recorded by unified URL. The last URL mapping can then
        /// download it when the page asks for it.
        /// </summary>
        private async Task<CefRequestResponse> FinishConversion([NotNull] CefRequest request, [NotNull] string[] matchedGroups)
        {
            if (matchedGroups.Length == 1)
            {
                string jobId = matchedGroups[0];
                MediaConversionToken conversionToken;
                if (pendingConversions.TryGetValue(jobId, out conversionToken))
                {
                    IDictionary<string, string> formDataAsDictionary = GetFormDataAsDictionary(request.PostData);
                    var result = await conversionService.FinishConversionAsync(conversionToken, formDataAsDictionary);

                    if (result.IsValidResult())
                    {
                        foreach (MediaUploadResult item in result.Content.MediaEntries)
                        {
                            MediaEntity mediaEntity = mediaManager.CreateMediaEntity(item.MediaUrl);
                            if (mediaEntity != null)
                            {
                                mediaEntity.MediaState = MediaState.Converted;
                                insertedConvertedMediaFiles[mediaEntity.UnifiedUrl] = mediaEntity;
                            }
                        }
                    }

                    return result.ContentAsString.ToResponse();
                }
            }
            return GetEmptyResponse();
        }

        /// <summary>
        /// Compares by the entity's UnifiedUrl, not the raw request URL, so only URLs that
        /// CreateMediaEntity resolves can match. Unresolvable URLs are never claimed.
        /// </summary>
        private bool IsInsertedOnlineMedia([NotNull] CefRequest request)
        {
            string requestUrl = request.Url;

            MediaEntity mediaEntity = mediaManager.CreateMediaEntity(requestUrl);
            if (mediaEntity == null)
            {
                return false;
            }

            return insertedConvertedMediaFiles.ContainsKey(mediaEntity.UnifiedUrl)
                   || insertedNotConvertedOnlineMediaFiles.ContainsKey(mediaEntity.UnifiedUrl);
        }

        /// <summary>
        /// A null result means nothing was produced for this URL. Converted media are checked
        /// before not-converted ones.
        /// </summary>
        private async Task<CefRequestResponse> DownloadIfInsertedOnlineMedia([NotNull] CefRequest request)
        {
            string requestUrl = request.Url;

            var mediaEntity = mediaManager.CreateMediaEntity(requestUrl);
            if (mediaEntity == null)
            {
                return null;
            }

            // Converted
            MediaEntity insertedMediaEntity;
            if (insertedConvertedMediaFiles.TryGetValue(mediaEntity.UnifiedUrl, out insertedMediaEntity))
            {
                // TryAdd succeeds only for the first request for a URL. Concurrent requests get an
                // empty response until the flag is removed after the download finishes.
                if (convertedMediaFileIsDownloading.TryAdd(mediaEntity.UnifiedUrl, true))
                {
                    byte[] convertedContent = await DownloadAndSaveMedia(insertedMediaEntity);
                    bool removedValue;
                    convertedMediaFileIsDownloading.TryRemove(mediaEntity.UnifiedUrl, out removedValue);
                    return convertedContent.ToResponse();
                }
                return GetEmptyResponse();
            }

            // Not converted
            string localFilePath;
            // The original local file is preferred. Its bytes are also copied into the media
            // store. When ReadAllBytes yields null, the media is downloaded instead.
            if (insertedNotConvertedOnlineMediaFiles.TryGetValue(mediaEntity.UnifiedUrl, out localFilePath))
            {
                byte[] fileContent = fileManager.ReadAllBytes(localFilePath);
                if (fileContent != null)
                {
                    await mediaStore.AddLocalMediaBytes(LorvinoDescriptor.Lid, fileContent, mediaEntity);
                }
                else // download
                {
                    byte[] downloadedContent = await DownloadAndSaveMedia(mediaEntity);
                    return downloadedContent.ToResponse();
                }
                return fileContent.ToResponse();
            }

            return null;
        }

        /// <summary>
        /// Downloads into the media store, then reads the stored bytes back. It returns null when
        /// the download did not succeed.
        /// </summary>
        private async Task<byte[]> DownloadAndSaveMedia([NotNull] MediaEntity mediaEntity)
        {
            var downloadResult = await mediaManager.DownloadMediaAsync(LorvinoDescriptor.Lid, mediaEntity);
            if (downloadResult.Succeeded())
            {
                return mediaStore.LoadIfDownloadedMedia(LorvinoDescriptor.Lid, mediaEntity);
            }
            return null;
        }

        /// <summary>
        /// Handles a drag-and-drop upload. The id comes from the URL, the real file path from the
        /// request, and the path replaces the registered one before the normal insert path runs. A
        /// bad id, missing path or unknown upload gives an empty response.
        /// </summary>
        private async Task<CefRequestResponse> DropFile([NotNull] CefRequest request, [NotNull] string[] args)
        {
            string fileUploadId = GetMediaUploadFileId(args);
            if (string.IsNullOrEmpty(fileUploadId))
            {
                return GetEmptyResponse();
            }

            string path = GetFilePath(request);
            if (string.IsNullOrEmpty(path))
            {
                return GetEmptyResponse();
            }

            EditorMediaUploadFile uploadFile;
            if (!pendingUploads.TryGetValue(fileUploadId, out uploadFile))
            {
                return GetEmptyResponse();
            }

            uploadFile.Path = path;

            return await InsertMediaFile(request, uploadFile);
        }

        /// <summary>
        /// Relays the requested image bytes. For the "/0.jpg" variant it also starts a background
        /// download of the thumbnail URL from thumbnailProvider into the media store, without
        /// awaiting it. Any exception in that side step is swallowed, so the relayed bytes are
        /// still returned.
        /// </summary>
        private async Task<CefRequestResponse> HandleYoutubeRequest([NotNull] CefRequest request)
        {
            byte[] fileContent = await binaryDownloader.DownloadBytesAsync(request.Url);
            if (fileContent == null)
            {
                return GetEmptyResponse();
            }

            if (request.Url.EndsWith("/0.jpg", StringComparison.InvariantCultureIgnoreCase))
            {
                try
                {
                    MediaEntity mediaEntity = mediaManager.CreateMediaEntity(thumbnailProvider.GetYoutubeThumbnailUrl(GetOnlineAssetId(request.Url)));
                    if (mediaEntity != null)
                    {
                        mediaManager.DownloadMediaAsync(LorvinoDescriptor.Lid, mediaEntity).Forget();
                    }
                }
                catch
                {
                }
            }

            return fileContent.ToResponse();
        }

        /// <summary>
        /// For a URL ending in "vi/abc123/0.jpg", group 2 is "abc123". Without a match, the result
        /// is an empty string.
        /// </summary>
        private string GetOnlineAssetId(string url)
        {
            var regex = new Regex("(.*)vi/(.*)/0.jpg");
            return regex.Match(url).Groups[2].Value;
        }

        /// <summary>
        /// The first captured value must parse as a GUID. It is then rewritten as 32 hex digits
        /// without hyphens, so hyphenated and plain forms of the same GUID give the same key. Empty
        /// or unparsable input returns null.
        /// </summary>
        private static string GetMediaUploadFileId(IList<string> args)
        {
            if (string.IsNullOrEmpty(args[0]))
            {
                return null;
            }
            Guid id;
            if (Guid.TryParse(args[0], out id))
            {
                return id.ToString("N");
            }
            return null;
        }

        /// <summary>
        /// Lets the host show the file dialog. BrowseForMediaAsync stays pending until a subscriber
        /// completes the SelectedFilesStream it receives.
        /// </summary>
        public IDisposable Subscribe(IObserver<FileDialogInformation> observer)
        {
            return fileDialogObserver.Subscribe(observer);
        }

        /// <summary>
        /// Completes the dialog subject first, so subscribers are told no more requests will come,
        /// then runs the base disposal.
        /// </summary>
        public override void Dispose()
        {
            fileDialogObserver.OnCompleted();
            base.Dispose();
        }
    }
}
