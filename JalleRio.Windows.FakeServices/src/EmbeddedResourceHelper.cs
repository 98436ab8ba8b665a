/*
 * Reads embedded resources by manifest name from the assembly that defines FakeUserService. It can
 * return a stream, a string or a byte array. The string and byte forms return a placeholder
 * instead of null when the name is not found.
 */
using System;
using System.IO;
using System.Linq;
using JalleRio.Windows.Common.Logging;
using System.Reflection;

namespace JalleRio.Windows.FakeServices
{
	public static class EmbeddedResourceHelper
	{
		public static Stream GetResourceStream(string path)
		{
			return typeof(FakeUserService).GetTypeInfo().Assembly.GetManifestResourceStream(path);
		}

		public static string GetResourceStringOrDummy(string path)
		{
			var stream = typeof(FakeUserService).GetTypeInfo().Assembly.GetManifestResourceStream(path);

			if (stream != null)
			{
				using (var reader = new StreamReader(stream))
				{
					return reader.ReadToEnd();
				}
			}

			return string.Empty;
		}

		public static byte[] GetResourceBytesOrDummy(string path)
		{
			var stream = typeof(FakeUserService).GetTypeInfo().Assembly.GetManifestResourceStream(path);

			if (stream != null)
			{
				using (var memStream = new MemoryStream())
				{
					stream.CopyTo(memStream);
					return memStream.ToArray();
				}
			}

			// A missing resource yields the one-byte array {1}, never null or empty.
			return new byte[]{1};
		}
	}
}
