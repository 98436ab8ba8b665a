/*
 * Converts between plain strings and SecureString, and offers small Newtonsoft.Json helpers that
 * wrap text in array brackets or try to parse it without throwing.
 */
using System.Runtime.InteropServices;
using System.Security;
using Newtonsoft.Json.Linq;

namespace JalleRio.Windows.Desktop.Helpers
{
	public static class StringExtension  {
		private const int SecondsInAMinute = 60;
		private const int SecondsInAHour = 3600;
		public static System.Security.SecureString ToSecureString(this string value)
		{
			System.Security.SecureString secure = new System.Security.SecureString();
			foreach (char c in value)
			{
				secure.AppendChar(c);
			}
			// Locks the instance so no further characters can be appended; a null value throws at
			// the foreach.
			secure.MakeReadOnly();
			return secure;
		}
		public static string ToInsecureString(this System.Security.SecureString value)
		{
			string returnValue;
			System.IntPtr ptr = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(value);
			try
			{
				returnValue = System.Runtime.InteropServices.Marshal.PtrToStringBSTR(ptr);
			}
			finally {
				// Zeroes and frees the unmanaged BSTR copy even if reading it throws, so only the
				// returned managed string keeps the text.
				System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(ptr);
			}
			return returnValue;
		}
		public static string ToJsonArray(this string jsonObjectsString)
		{
			// Example: {a},{b} becomes [ {a},{b} ].
			return string.Format("[ {0} ]", jsonObjectsString);
		}
		public static bool TryParseJArray(this string json, ref Newtonsoft.Json.Linq.JArray array)
		{
			try
			{
				array = Newtonsoft.Json.Linq.JArray.Parse(json);
				return true;
			}
			catch
			{
				// Any parse exception yields false and leaves the ref argument as it was.
				return false;
			}
		}
		public static bool TryParseJObject(this string json, ref Newtonsoft.Json.Linq.JObject obj)
		{
			try
			{
				obj = Newtonsoft.Json.Linq.JObject.Parse(json);
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
