/*
 * Pairs converted XML with its parsed object, and adds a query over that object's media.
 */
using System.Linq;
using JalleRio.Windows.Common.Models.Pdom;

namespace JalleRio.Windows.Common.Models
{
	public class ConvertToPortableCompatibleResult
	{
		public string Xml { get; private set; }
		public PdomObject PdomObject { get; private set; }
		public ConvertToPortableCompatibleResult(string xml, PdomObject pdomObject)
		{
			PdomObject = pdomObject;
			Xml = xml;
		}
	}

	public static class ConvertToPortableCompatibleResultExtensions
	{
		/// <summary>
		/// True if any media asset is an embedded video, sound or YouTube video; images, PDFs and
		/// an empty asset list give false.
		/// </summary>
		public static bool HasVideoOrSoundOrYouTubeMedia(this ConvertToPortableCompatibleResult result)
		{
			return result.PdomObject.MediaAssets.Any(p => p.Kind == MediaAssetKind.EmbeddedVideo || p.Kind == MediaAssetKind.Sound || p.Kind == MediaAssetKind.YoutubeVideo);
		}
	}
}
