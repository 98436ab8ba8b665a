/*
 * Image cache converter that decodes card images while ignoring their embedded color profiles.
 */
using System.Windows.Media.Imaging;

namespace JalleRio.Windows.Desktop.Utils.Converters
{
	public class LorvinoCardImageCacheConverter : ImageCacheConverter
	{
		public LorvinoCardImageCacheConverter()
		{
			bitmapCreateOptions = BitmapCreateOptions.IgnoreColorProfile;
		}
	}
}
