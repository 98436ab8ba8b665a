/*
 * Builds MediaAsset objects from online asset identifiers and URLs, one method per media kind.
 */
using JalleRio.Windows.Common.Models;
using System.Collections.Generic;

namespace JalleRio.Windows.Common.Interfaces
{
	public interface IMediaAssetFactory
	{
		/// <summary>
		/// Used when the kind of asset cannot be determined.
		/// </summary>
		MediaAsset CreateUnkownMediaAsset(string onlineAssetId, string onlineAssetUrl);
		MediaAsset CreateImageMediaAsset(string onlineAssetId, string onlineAssetUrl);
		MediaAsset CreateSwfMediaAsset(string onlineAssetId, string onlineAssetUrl);
		/// <summary>
		/// The only creator returning the PdfMediaAsset subtype, which takes the selected page
		/// numbers.
		/// </summary>
		PdfMediaAsset CreatePdfMediaAsset(string onlineAssetId, string onlineAssetUrl, List<int> pageNumbers);
		/// <summary>
		/// YouTube assets take only an id, while the logo method below takes only a URL.
		/// </summary>
		MediaAsset CreateYoutubeVideoMediaAsset(string onlineAssetId);
		MediaAsset CreateEmbeddedVideoMediaAsset(string onlineAssetId, string onlineAssetUrl);
		MediaAsset CreateLogoMediaAsset(string onlineAssetUrl);
		MediaAsset CreateSoundMediaAsset(string onlineAssetId, string onlineAssetUrl);
	}
}
