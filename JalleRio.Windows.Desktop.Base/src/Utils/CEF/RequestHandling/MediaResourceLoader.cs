/*
 * Serves media requests by trying a chain of loaders in order: the local media store, then
 * generated resources, then an online download. The first non-null byte array wins. When every
 * loader returns null, the response carries a RequestTimeout status and no body. All three loaders
 * read the descriptor's Lid, so SetLorvinoDescriptor must run before any media load.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling
{
    public class MediaResourceLoader : BaseResourceLoader, ILorvinoMediaLoader
    {
        private readonly IMediaManager mediaManager;
        private readonly IGeneratedResourceLoader generatedResourceLoader;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly IMediaStore mediaStore;
        /// <summary>
        /// The loaders in trial order, fixed once at construction.
        /// </summary>
        private readonly Func<MediaEntity, Task<byte[]>>[] mediaLoadFuncs;

        public MediaResourceLoader(
            IMediaManager mediaManager,
            IMediaStore mediaStore,
            IGeneratedResourceLoader generatedResourceLoader,
            IConnectionHealthChecker connectionHealthChecker)
        {
            this.mediaManager = mediaManager;
            this.mediaStore = mediaStore;
            this.generatedResourceLoader = generatedResourceLoader;
            this.connectionHealthChecker = connectionHealthChecker;
            this.mediaLoadFuncs = this.InitializeMediaLoadFunctionalities();
        }

        /// <summary>
        /// Virtual so subclasses can reorder or replace the chain. It is called from the base
        /// constructor, so an override runs before the derived constructor's body.
        /// </summary>
        protected virtual Func<MediaEntity, Task<byte[]>>[] InitializeMediaLoadFunctionalities()
        {
            return new Func<MediaEntity, Task<byte[]>>[]
            {
                LoadIfDownloadedMedia,
                LoadAndCopyIfGeneratedResource,
                Download,
            };
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            string url = request.Url;
            // CreateMediaEntity runs here and again in LoadMediaAsset, so it runs twice for each
            // request.
            return mediaManager.CreateMediaEntity(url) != null;
        }

        public async override Task<CefRequestResponse> ProcessRequestAsync(CefRequest request)
        {
            var result = await LoadMediaAsset(request.Url);
            // A null result from every loader becomes status 408 with null data; found bytes go
            // through ToResponse.
            return result == null
                ? new CefRequestResponse(new CefRequestResponseDetails { StatusCode = System.Net.HttpStatusCode.RequestTimeout }, null)
                : result.ToResponse();
        }

        public async Task<byte[]> LoadMediaAsset(string uri)
        {
            var mediaEntity = mediaManager.CreateMediaEntity(uri);
            if (mediaEntity == null)
            {
                return null;
            }

            // Loaders are awaited one after another; an exception from one propagates and stops
            // the rest from being tried.
            foreach (var func in mediaLoadFuncs)
            {
                var result = await func(mediaEntity);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        public virtual Task<byte[]> LoadIfDownloadedMedia(MediaEntity mediaEntity)
        {
            // Needs LorvinoDescriptor set first; a null descriptor throws here.
            return Task.FromResult(mediaStore.LoadIfDownloadedMedia(LorvinoDescriptor.Lid, mediaEntity));
        }

        public virtual async Task<byte[]> LoadAndCopyIfGeneratedResource(MediaEntity mediaEntity)
        {
            // Also reads the descriptor's Lid, so the same precondition as LoadIfDownloadedMedia
            // applies.
            return await generatedResourceLoader.LoadAndCopyResources(mediaEntity, LorvinoDescriptor.Lid);
        }

        public virtual async Task<byte[]> Download(MediaEntity mediaEntity)
        {
            // Offline or local URLs give null without a download, so the chain ends with no
            // result.
            if (!connectionHealthChecker.IsOnline)
            {
                return null;
            }

            if (mediaManager.IsLocalUrl(mediaEntity.Url))
            {
                return null;
            }

            var downloadResult = await mediaManager.DownloadMediaAsync(LorvinoDescriptor.Lid, mediaEntity);
            // On success, the bytes are read back from the media store rather than taken from the
            // download result; a failed download gives null.
            if (downloadResult.Succeeded())
            {
                return mediaStore.LoadIfDownloadedMedia(LorvinoDescriptor.Lid, mediaEntity);
            }

            return null;
        }
    }
}
