/*
 * MEF-exported factory that builds MediaAsset objects for each supported media kind from an online
 * asset id and/or URL.
 */
using System.ComponentModel.Composition;
using System.Collections.Generic;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Interfaces.Media
{
    [InheritedExport]
    public interface IMediaAssetFactory
    {
        MediaAsset CreateUnkownMediaAsset(string onlineAssetId, string onlineAssetUrl);

        MediaAsset CreateImageMediaAsset(string onlineAssetId, string onlineAssetUrl);

        MediaAsset CreateSwfMediaAsset(string onlineAssetId, string onlineAssetUrl);

        /// <summary>
        /// Only PDFs return the more specific PdfMediaAsset, and only they take a list of page
        /// numbers.
        /// </summary>
        PdfMediaAsset CreatePdfMediaAsset(string onlineAssetId, string onlineAssetUrl,
            List<int> pageNumbers);

        /// <summary>
        /// The YouTube asset is built from the id alone, without a URL.
        /// </summary>
        MediaAsset CreateYoutubeVideoMediaAsset(string onlineAssetId);

        MediaAsset CreateEmbeddedVideoMediaAsset(string onlineAssetId, string onlineAssetUrl);

        /// <summary>
        /// The logo asset is built from a URL alone, without an id.
        /// </summary>
        MediaAsset CreateLogoMediaAsset(string onlineAssetUrl);

        MediaAsset CreateSoundMediaAsset(string onlineAssetId, string onlineAssetUrl);
    }
}
