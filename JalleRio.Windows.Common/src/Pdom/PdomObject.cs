/*
 * Parsed presentation data: fonts, media assets, sound flags and a content hash.
 */
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Pdom
{
	public class PdomObject
	{
		public string[] FontFileNames { get; set; }
		public MediaAsset[] MediaAssets { get; set; }
		public bool HasBackgroundSound { get; set; }
		public bool HasVoiceOver { get; set; }
		public string PitchContentHash { get; set; }
	}
}
