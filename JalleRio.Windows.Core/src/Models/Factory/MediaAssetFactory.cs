/*
 * Builds typed media assets, with one creation method per kind: unknown, image, SWF, PDF, YouTube
 * video, embedded video, logo and sound. Most methods copy the given online id and URL onto a new
 * asset through an object initializer and return it typed as MediaAsset. The two video methods are
 * the only ones that use the injected thumbnail URL provider; they pass its answer to the asset's
 * constructor. The factory keeps no state beyond that provider, so its methods can be called in
 * any order.
 */
using System.Collections.Generic;
using JalleRio.Windows.Common.Interfaces.Media;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.Models.Factory
{
    public partial class MediaAssetFactory : IMediaAssetFactory
    {
        /// <summary>
        /// Read only by the two video methods to get thumbnail URLs; the other asset kinds never
        /// touch it.
        /// </summary>
        private readonly IVideoThumbnailUrlProvider videoThumbnailUrlProvider;

        public MediaAssetFactory(IVideoThumbnailUrlProvider videoThumbnailUrlProvider)
        {
            this.videoThumbnailUrlProvider = videoThumbnailUrlProvider;
        }

        public MediaAsset CreateUnkownMediaAsset(string onlineAssetId, string onlineAssetUrl)
        {
            return new UnknownMediaAsset
            {
                OnlineAssetId = onlineAssetId,
                OnlineAssetUrl = onlineAssetUrl
            };
        }

        public MediaAsset CreateImageMediaAsset(string onlineAssetId, string onlineAssetUrl)
        {
            return new ImageMediaAsset()
            {
                OnlineAssetId = onlineAssetId,
                OnlineAssetUrl = onlineAssetUrl
            };
        }

        public MediaAsset CreateSwfMediaAsset(string onlineAssetId, string onlineAssetUrl)
        {
            return new SwfMediaAsset()
            {
                OnlineAssetId = onlineAssetId,
                OnlineAssetUrl = onlineAssetUrl
            };
        }

        /// <summary>
        /// Returns the concrete PdfMediaAsset instead of MediaAsset, so callers can reach its PDF
        /// members; the page number list goes to its constructor.
        /// </summary>
        public PdfMediaAsset CreatePdfMediaAsset(string onlineAssetId, string onlineAssetUrl,
            List<int> pageNumbers)
        {
            return new PdfMediaAsset(pageNumbers)
            {
                OnlineAssetId = onlineAssetId,
                OnlineAssetUrl = onlineAssetUrl
            };
        }

        /// <summary>
        /// Only the id is set here: the thumbnail URL is looked up from the id, and OnlineAssetUrl
        /// keeps its default.
        /// </summary>
        public MediaAsset CreateYoutubeVideoMediaAsset(string onlineAssetId)
        {
            return new YouTubeVideoMediaAsset(videoThumbnailUrlProvider.GetYoutubeThumbnailUrl(onlineAssetId))
            {
                OnlineAssetId = onlineAssetId
            };
        }

        public MediaAsset CreateEmbeddedVideoMediaAsset(string onlineAssetId, string onlineAssetUrl)
        {
            // Unlike the YouTube case, the thumbnail is looked up from the asset URL, not from the
            // id.
            return new EmbeddedVideoMediaAsset(videoThumbnailUrlProvider.GetEmbeddedVideoThumbnailUrl(onlineAssetUrl))
            {
                OnlineAssetId = onlineAssetId,
                OnlineAssetUrl = onlineAssetUrl
            };
        }

        /// <summary>
        /// A logo carries only a URL, so OnlineAssetId keeps its default.
        /// </summary>
        public MediaAsset CreateLogoMediaAsset(string onlineAssetUrl)
        {
            return new LogoMediaAsset()
            {
                OnlineAssetUrl = onlineAssetUrl
            };
        }

        public MediaAsset CreateSoundMediaAsset(string onlineAssetId, string onlineAssetUrl)
        {
            return new SoundMediaAsset()
            {
                OnlineAssetId = onlineAssetId,
                OnlineAssetUrl = onlineAssetUrl
            };
        }
    }
}
