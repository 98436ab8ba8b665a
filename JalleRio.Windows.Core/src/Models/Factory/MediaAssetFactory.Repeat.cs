/*
 * Builds media asset objects from an online asset id and URL, with one creator per media kind.
 * Most creators copy the id and URL into a new instance. The two video creators first ask the
 * injected thumbnail URL provider for a thumbnail URL and pass it to the asset's constructor.
 * YouTube assets get no URL and logo assets get no id.
 */
using System.Collections.Generic;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Interfaces.Media;

namespace JalleRio.Windows.Core.Models.Factory
{
    public partial class MediaAssetFactory : IMediaAssetFactory
    {
        /// <summary>
        /// The provider is kept for the video creators only, and nothing here checks it for null,
        /// so a null provider fails only when a video asset is created.
        /// </summary>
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
            return new ImageMediaAsset
            {
                OnlineAssetId = onlineAssetId,
                OnlineAssetUrl = onlineAssetUrl
            };
        }

        public MediaAsset CreateSwfMediaAsset(string onlineAssetId, string onlineAssetUrl)
        {
            return new SwfMediaAsset
            {
                OnlineAssetId = onlineAssetId,
                OnlineAssetUrl = onlineAssetUrl
            };
        }

        /// <summary>
        /// Returns the concrete PdfMediaAsset type rather than MediaAsset, so callers need no cast,
        /// and hands pageNumbers to the constructor as given.
        /// </summary>
        public PdfMediaAsset CreatePdfMediaAsset(string onlineAssetId, string onlineAssetUrl, List<int> pageNumbers)
        {
            return new PdfMediaAsset(pageNumbers)
            {
                OnlineAssetId = onlineAssetId,
                OnlineAssetUrl = onlineAssetUrl
            };
        }

        public MediaAsset CreateYoutubeVideoMediaAsset(string onlineAssetId)
        {
            // The YouTube thumbnail is derived from the id alone, and OnlineAssetUrl is left
            // unset.
            return new YouTubeVideoMediaAsset(videoThumbnailUrlProvider.GetYoutubeThumbnailUrl(onlineAssetId))
            {
                OnlineAssetId = onlineAssetId
            };
        }

        public MediaAsset CreateEmbeddedVideoMediaAsset(string onlineAssetId, string onlineAssetUrl)
        {
            // Unlike the YouTube case, the thumbnail is looked up by URL, not by id.
            return new EmbeddedVideoMediaAsset(videoThumbnailUrlProvider.GetEmbeddedVideoThumbnailUrl(onlineAssetUrl))
            {
                OnlineAssetId = onlineAssetId,
                OnlineAssetUrl = onlineAssetUrl
            };
        }

        /// <summary>
        /// Logo assets carry only a URL; OnlineAssetId stays unset.
        /// </summary>
        public MediaAsset CreateLogoMediaAsset(string onlineAssetUrl)
        {
            return new LogoMediaAsset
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
