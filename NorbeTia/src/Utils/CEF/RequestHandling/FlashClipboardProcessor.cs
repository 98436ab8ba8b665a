/*
 * Handles two POST endpoints used to stage media for copy and to resolve it on paste. Both
 * endpoints deserialize the posted body into a list of media URLs, turn each URL into a media
 * entity and return null when the list is null. Copy queues background caching of the entities
 * under the current Lid and answers at once with an empty response. Paste returns the cached file
 * path and size of each entity whose file name is not among the current Lid's media files.
 * Exceptions within the try blocks are logged and answered with the empty response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeTia.Utils.Cef.RequestHandling.Models;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Interfaces.IO;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    public class FlashClipboardProcessor: BaseResourceLoaderWithUrlMapping, IFlashClipboardProcessor
    {
        private readonly ISerializationHelper serializationHelper;
        private readonly IDiagnosticsLoggingHelper diagnosticsLoggingHelper;
        private readonly IMediaManager mediaManager;
        private readonly IFileManager fileManager;
        private readonly IMediaStore mediaStore;

        public FlashClipboardProcessor(
            ICefRequestResponseFactory cefRequestResponseFactory,
            ISerializationHelper serializationHelper,
            IDiagnosticsLoggingHelper diagnosticsLoggingHelper,
            IMediaManager mediaManager, 
            IFileManager fileManager,
            IMediaStore mediaStore)
            : base(cefRequestResponseFactory)
        {
            this.serializationHelper = serializationHelper;
            this.diagnosticsLoggingHelper = diagnosticsLoggingHelper;
            this.mediaManager = mediaManager;
            this.fileManager = fileManager;
            this.mediaStore = mediaStore;
        }

        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            return new UrlMappingBase[]
                {
                    new ExactUrlActionMapping("https://interop_service/clipboard_stage/", ProcessCopyRequest),
                    new ExactUrlActionMapping("https://interop_service/clipboard_refs/", ProcessPasteRequest), 
                };
        }

        /// <summary>
        /// The caching work runs on the thread pool and is not awaited, so the response goes back
        /// before caching finishes. The catch here covers only reading, deserializing and
        /// scheduling, not failures inside the task.
        /// </summary>
        private CefRequestResponse ProcessCopyRequest(CefRequest request)
        {
            try
            {
                var postData = GetPostDataContentAsString(request.PostData);
                var mediaUrls = serializationHelper.Deserialize<List<string>>(postData);

                if(mediaUrls == null)
                {
                    // A body that deserializes to null yields a null response, which differs from
                    // the empty response returned on success.
                    return null;
                }

                Task.Run(() =>
                    {
                        // The query is lazy, so CreateMediaEntity also runs on the background
                        // thread during the foreach. Entities that are null or lack a file name
                        // are skipped.
                        var mediaEntities = mediaUrls
                            .Select(mediaUrl => mediaManager.CreateMediaEntity(mediaUrl))
                            .Where(mediaEntity => mediaEntity != null && !string.IsNullOrEmpty(mediaEntity.FileName));

                        foreach(var mediaEntity in mediaEntities)
                        {
                            // LorvinoDescriptor is read when the task runs, so a descriptor
                            // change before then caches under the new Lid.
                            mediaStore.CacheMediaEntity(mediaEntity, LorvinoDescriptor.Lid);
                        }
                    });

                return GetEmptyResponse();
            }
            catch(Exception exception)
            {
                diagnosticsLoggingHelper.LogException(exception);
                return GetEmptyResponse();
            }
        }

        /// <summary>
        /// Reports which requested media would have to come from the cache because the current Lid
        /// does not hold them yet.
        /// </summary>
        private CefRequestResponse ProcessPasteRequest(CefRequest request)
        {
            try
            {
                var postData = GetPostDataContentAsString(request.PostData);
                var mediaUrls = serializationHelper.Deserialize<List<string>>(postData);

                if(mediaUrls == null)
                {
                    return null;
                }

                var currentMediaFiles = mediaStore.GetMediaFileNames(LorvinoDescriptor.Lid);

                if(currentMediaFiles == null)
                {
                    // Without the current file list there is nothing to compare against, so the
                    // request ends with a null response.
                    return null;
                }

                // Example: for URLs [a, b] where a's file name is already in currentMediaFiles,
                // only b is returned, as {Path, Size} of its cached file. The cached path is
                // looked up for every entity before the filter, and the query runs only when
                // Serialize enumerates it, inside this try.
                var response = mediaUrls
                    .Select(mediaUrl => mediaManager.CreateMediaEntity(mediaUrl))
                    .Where(mediaEntity => mediaEntity != null)
                    .Select(mediaEntity => new
                        {
                            mediaEntity,
                            cachedFile = mediaStore.GetCachedFilePath(mediaEntity),
                        })
                    .Where(e => !currentMediaFiles.Contains(e.mediaEntity.FileName))
                    .Select(e => new ClipboardResponse
                        {
                            Path = e.cachedFile, 
                            Size = fileManager.GetFileSize(e.cachedFile)
                        });

                return serializationHelper.Serialize(response).ToResponse();
            }
            catch(Exception exception)
            {
                diagnosticsLoggingHelper.LogException(exception);
                return GetEmptyResponse();
            }
        }
    }
}
