/*
 * Answers the browser's personal-library and frame-search requests by forwarding them to the
 * personal library service, and keeps a disk cache for the thumbnails and object files that those
 * answers point to. Each object list, frame recommendation or frame search response is parsed, and
 * its URLs are collected into personalObjects or frameThumbnails. After each collection, the
 * matching cache subfolder is pruned of files whose names aren't hashes of collected URLs. Later
 * requests for a collected URL are served from the file named by that URL's hash, and on a miss
 * the content is downloaded and written first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using JalleRio.Windows.Common.Interfaces.IO;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    public class FlashPersonalLibraryHandler : BaseResourceLoaderWithUrlMapping, IFlashPersonalLibraryHandler
    {
        /// <summary>
        /// Cache subfolder names under cacheFolderPath. The "objects" value is also the JSON key
        /// that CollectFrameThumbnails reads.
        /// </summary>
        public const string PersonalLibraryObjectsFolderName = "objects";
        public const string FrameRecommendationsFolderName = "frames";

        private readonly IFileManager fileManager;
        private readonly IPersonalLibraryService personalLibraryService;
        private readonly IBinaryDownloaderService binaryDownloaderService;
        private readonly IHashProvider hashProvider;
        private readonly IDiagnosticsLoggingHelper diagnosticsLoggingHelper;
        private readonly string cacheFolderPath;

        /// <summary>
        /// URLs seen in listing responses, compared case-sensitively. They only grow, so a URL is
        /// served from the cache only after a listing has named it during this handler's lifetime.
        /// </summary>
        private readonly HashSet<string> personalObjects;
        private readonly HashSet<string> frameThumbnails;

        public FlashPersonalLibraryHandler(ICefRequestResponseFactory cefRequestResponseFactory, IFileManager fileManager,
                       IPersonalLibraryService personalLibraryService, IBinaryDownloaderService binaryDownloaderService, 
                       IHashProvider hashProvider, IDiagnosticsLoggingHelper diagnosticsLoggingHelper,
                       IUserStoragePathProvider userStoragePathProvider)
            : base(cefRequestResponseFactory)
        {
            this.fileManager = fileManager;
            this.personalLibraryService = personalLibraryService;
            this.binaryDownloaderService = binaryDownloaderService;
            this.hashProvider = hashProvider;
            this.diagnosticsLoggingHelper = diagnosticsLoggingHelper;

            this.personalObjects = new HashSet<string>();
            this.frameThumbnails = new HashSet<string>();
            
            this.cacheFolderPath = userStoragePathProvider.GetPersonalLibraryCacheFolder();
        }

        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            // Fixed URLs go to service calls, and frame-insertion URLs are downloaded without
            // caching. The last two tests check set membership each time they run, so URLs that
            // the collectors add later are matched without rebuilding the mappings.
            return new UrlMappingBase[]
            {
                new ExactUrlTaskMapping("https://objectlibrary.presenter.example/object/create/", AddObject),
                new ExactUrlTaskMapping("https://search.presenter.example/snippet/", SearchForFrames),
                new ExactUrlTaskMapping("https://objectlibrary.presenter.example/object/user/", GetObjectList),
                new ExactUrlTaskMapping("https://search.presenter.example/recommend/frame/", GetFrameRecommendations),
                new RegexUrlTaskMapping(AppGeneratedRequestUrls.DeleteObjectFromPersonalLibraryUrlRegex, DeleteObject),
                new CustomUrlTaskMapping(request => Regex.IsMatch(request.Url, AppGeneratedRequestUrls.InsertFrameUrlRegex), DownloadContent),
                new CustomUrlTaskMapping(request => personalObjects.Contains(request.Url), request => LoadCachedOrDownloadContent(request.Url, PersonalLibraryObjectsFolderName)),
                new CustomUrlTaskMapping(request => frameThumbnails.Contains(request.Url), request => LoadCachedOrDownloadContent(request.Url, FrameRecommendationsFolderName))
            };
        }

        private async Task<CefRequestResponse> DownloadContent(CefRequest request)
        {
            var resultData = await binaryDownloaderService.DownloadBytesAsync(request.Url);
            return resultData.ToResponse();
        }

        private async Task<CefRequestResponse> LoadCachedOrDownloadContent(string url, string cacheTypeFolderName)
        {
            // The file name is the hash of the whole URL. For example, an object URL that hashes
            // to h is stored at cacheFolderPath/objects/h, so equal URLs share one file.
            var urlHash = hashProvider.CalculateHash(url);
            var cachedFilePath = Path.Combine(cacheFolderPath, cacheTypeFolderName, urlHash);

            byte[] content;
            if (fileManager.FileExists(cachedFilePath))
            {
                content = fileManager.ReadAllBytes(cachedFilePath);
            }
            else
            {
                // On a miss, the bytes are written before the response is returned, so a later
                // request for the same URL is read from disk.
                content = await binaryDownloaderService.DownloadBytesAsync(url);
                await fileManager.WriteFileAsync(cachedFilePath, content);
            }
            return content.ToResponse();
        }

        private async Task<CefRequestResponse> GetObjectList(CefRequest ignored)
        {
            var objectsJson = await personalLibraryService.GetObjectsJson();
            // A null from the service becomes an empty JSON response, and the collected URLs stay
            // unchanged.
            if (objectsJson == null)
            {
                return GetEmptyJsonResponse();
            }

            // URLs are collected before the response is returned, so the thumbnail and object
            // requests that follow already find their URLs in personalObjects.
            CollectPersonalObjectUrls(objectsJson);
            return objectsJson.ToResponse();
        }

        private async Task<CefRequestResponse> AddObject(CefRequest request)
        {
            var postData = GetPostDataContent(request.PostData);
            if (postData == null)
            {
                return GetEmptyJsonResponse();
            }

            var addObjectResponse =  await personalLibraryService.AddObject(postData);
            return (addObjectResponse != null) ? addObjectResponse.ToResponse() : GetEmptyJsonResponse();
        }

        private async Task<CefRequestResponse> DeleteObject(CefRequest ignored, string[] matchedGroups)
        {
            // The method goes on only when the URL regex yielded exactly one group, which names
            // the object to delete. Otherwise, or when the service returns null, the answer is
            // empty JSON.
            if (matchedGroups.Length == 1)
            {
                var deleteObject = matchedGroups[0];
                var deleteObjectResponse = await personalLibraryService.DeleteObject(deleteObject);

                if (deleteObjectResponse != null) return deleteObjectResponse.ToResponse();
            }

            return GetEmptyJsonResponse();
        }

        private async Task<CefRequestResponse> GetFrameRecommendations(CefRequest ignored)
        {
            var frameRecommendationsJson = await personalLibraryService.GetFrameRecommendationsJson();
            if (frameRecommendationsJson == null)
            {
                return GetEmptyJsonResponse();
            }

            CollectFrameThumbnails(frameRecommendationsJson);
            return frameRecommendationsJson.ToResponse();
        }

        private async Task<CefRequestResponse> SearchForFrames(CefRequest request)
        {
            var postData = GetPostDataContent(request.PostData);
            if (postData == null)
            {
                return GetEmptyJsonResponse();
            }

            var searchFramesResponse = await personalLibraryService.SearchForFrames(postData);
            if (searchFramesResponse == null)
            {
                return GetEmptyJsonResponse();
            }

            // Search results feed the same frameThumbnails set and cache folder as
            // recommendations.
            CollectFrameThumbnails(searchFramesResponse);
            return searchFramesResponse.ToResponse();
        }

        private void CollectPersonalObjectUrls(string json)
        {
            try
            {
                // Each entry under user_objects gives two URLs, its thumbnail and its XML, which
                // are flattened into the set. A missing key throws while UnionWith enumerates, so
                // URLs from earlier entries stay added but the cleanup is skipped and the
                // exception is only logged.
                var objectThumbnailAndXmlUrls = JObject.Parse(json)["user_objects"].Children()
                                                .Select(o => new []{(string)o["content_access_urls"]["object_thumbnail"], 
                                                                    (string)o["content_access_urls"]["object_xml"] });

                this.personalObjects.UnionWith(objectThumbnailAndXmlUrls.SelectMany(p => p));
                CleanUpCacheFolder(PersonalLibraryObjectsFolderName, personalObjects);
            }
            catch (Exception exception)
            {
                diagnosticsLoggingHelper.LogException(exception);
            }
        }

        private void CollectFrameThumbnails(string json)
        {
            try
            {
                // Reads thumbnail_url from each child of the "objects" array.
                var frameThumbnailsUrls = JObject.Parse(json)[PersonalLibraryObjectsFolderName].Children()
                                          .Select(o => (string)o["thumbnail_url"]);

                this.frameThumbnails.UnionWith(frameThumbnailsUrls);
                CleanUpCacheFolder(FrameRecommendationsFolderName, frameThumbnails);
            }
            catch (Exception exception)
            {
                diagnosticsLoggingHelper.LogException(exception);
            }
        }

        /// <summary>
        /// Deletes each file in the subfolder except those whose path equals the one
        /// LoadCachedOrDownloadContent builds for a URL in the set.
        /// </summary>
        private void CleanUpCacheFolder(string cacheSubDirectoryName, IEnumerable<string> activePersonalLibraryResources)
        {
            var cacheSubDirectoryPath = Path.Combine(this.cacheFolderPath, cacheSubDirectoryName);
            // The list starts as every file in the subfolder and is narrowed down to the files to
            // delete.
            var cachedPersonalObjectsToDelete = fileManager.GetFiles(cacheSubDirectoryPath, "*").ToList();

            FilterOutResourcesInUse(cachedPersonalObjectsToDelete, activePersonalLibraryResources, cacheSubDirectoryPath);
            cachedPersonalObjectsToDelete.ForEach(toDelete => fileManager.DeleteFile(toDelete));
        }

        private void FilterOutResourcesInUse(ICollection<string> cachedPersonalObjectsToDelete, IEnumerable<string> personalLibraryResourcesInUse, string cacheSubDirectoryPath)
        {
            foreach (var personalLibraryObject in personalLibraryResourcesInUse)
            {
                var cachedFilePath = Path.Combine(cacheSubDirectoryPath, this.hashProvider.CalculateHash(personalLibraryObject));
                // Removal uses exact string equality. A cached file is kept only if GetFiles
                // returns its path in the same form that Path.Combine builds here. A URL that has
                // no cached file removes nothing.
                cachedPersonalObjectsToDelete.Remove(cachedFilePath);
            }
        }
    }
}
