/*
 * String extensions that convert between text and Base64 through UTF-8 bytes. For example, "hi"
 * becomes bytes 68 69 and then "aGk=". Decoding input that is not valid Base64 throws
 * FormatException.
 */
using System;
using System.Text;

namespace JalleRio.Windows.Desktop.Utils
{
	public static class Base64Extensions
	{
		public static string GetUtf8EncodedStringFromBase64String(this string base64String)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(base64String));
		}

		public static string GetBase64StringFromUtf8EncodedString(this string value)
		{
			var valueBytes = Encoding.UTF8.GetBytes(value);
			return Convert.ToBase64String(valueBytes);
		}
	}
}
