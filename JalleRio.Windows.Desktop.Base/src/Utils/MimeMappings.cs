/*
 * Maps a file name or URI to a MIME type by its extension. Three MP4-family extensions map to
 * video/mp4 regardless of case, and all others go to System.Web's MimeMapping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace JalleRio.Windows.Desktop.Utils
{
	public static class MimeMappings
	{
		private static readonly Dictionary<string, string> mp4VideoMimeMapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ ".m4v", "video/mp4" },
			{ ".f4v", "video/mp4" },
			{ ".mp4", "video/mp4" },
		};

		public static string GetMimeType(this string uri)
		{
			var extension = Path.GetExtension(uri);

			if (!mp4VideoMimeMapping.TryGetValue(extension, out var mimeType))
			{
				mimeType = MimeMapping.GetMimeMapping(uri);
			}

			return mimeType;
		}
	}
}
