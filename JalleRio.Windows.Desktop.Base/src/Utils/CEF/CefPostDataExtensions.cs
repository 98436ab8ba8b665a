/*
 * Reads named field values out of a multipart form body held in a CefPostData. GetData flattens
 * the body and takes its first line as the boundary. It then finds the field's name="..." header
 * and copies the bytes between the blank line after that part's headers and the next
 * CRLF-plus-boundary. The typed getters decode those bytes as UTF-8 text, then as an int, then as
 * a bool from that int, and each getter turns any failure into null.
 */
using System.Linq;
using System.Text;
using JalleRio.Windows.Common.Utils;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF
{
    // https://stackoverflow.com/a/34184526
    // https://www.w3.org/TR/html52/sec-forms.html#multipart-functions-decode
    public static class CefPostDataExtensions
    {
        private static readonly byte[] NewLine = {13, 10};
        /// <summary>
        /// CRLF CRLF, the blank line that separates a part's headers from its value.
        /// </summary>
        private static readonly byte[] PartContentDelimiter = {13, 10, 13, 10};

        private static byte[] GetParamByte(string paramName)
        {
            // Each char is cast to a single byte, so the pattern matches body bytes only for names
            // written in ASCII.
            return $"name=\"{paramName}\"".Select(t => (byte)t).ToArray();
        }

        private static byte[] GetData(CefPostData postData, string paramName)
        {
            try
            {
                if (postData == null)
                {
                    throw new System.Exception("Cannot get parameter");
                }

                var fullPostData = postData.GetFullPostDataContent();

                // for some reason the first multipart post part is postdatacontents + newline
                int firstPartContentLength = fullPostData.FindFirst(NewLine, 0);
                // Bytes before the first CRLF, i.e. the boundary line; for a body starting
                // "--abc\r\n" these are the 5 bytes "--abc".
                var firstPartContent = new byte[firstPartContentLength];
                System.Buffer.BlockCopy(fullPostData, 0, firstPartContent, 0, firstPartContentLength);

                // prepare first part content for comparring
                var fullFirstPart = new byte[NewLine.Length + firstPartContent.Length];
                // The end marker is CRLF followed by that boundary, e.g. the 7 bytes "\r\n--abc",
                // since each value ends with a line break before the next boundary.
                System.Buffer.BlockCopy(NewLine, 0, fullFirstPart, 0, NewLine.Length);
                System.Buffer.BlockCopy(firstPartContent, 0, fullFirstPart, NewLine.Length, firstPartContent.Length);

                // get parameter value
                int paramPos = fullPostData.FindFirst(GetParamByte(paramName), 0);
                // With ...name="x"\r\n\r\n42\r\n--abc, valuePos lands on "4" and endPos below on
                // the "\r" after "2", so the value is the 2 bytes "42".
                var valuePos = fullPostData.FindFirst(PartContentDelimiter, paramPos) + PartContentDelimiter.Length;
                var endPos = fullPostData.FindFirst(fullFirstPart, valuePos);

                // Any other result, including an empty value where endPos equals valuePos, returns
                // null.
                if (valuePos > -1 && endPos > -1 && endPos > valuePos)
                {
                    var parameter = new byte[endPos - valuePos];
                    System.Buffer.BlockCopy(fullPostData, valuePos, parameter, 0, parameter.Length);
                    return parameter;
                }

                return null;
            }
            catch
            {
                // Any exception while searching or copying also yields null.
                return null;
            }
        }

        public static byte[] GetParamAsByteArray(this CefPostData postData, string paramName)
        {
            return GetData(postData, paramName);
        }

        public static string GetParamAsString(this CefPostData postData, string paramName)
        {
            try
            {
                // A missing field gives null from GetData, and GetString throws on null; the catch
                // turns that into null.
                return Encoding.UTF8.GetString(GetData(postData, paramName));
            }
            catch
            {
                return null;
            }
        }

        public static int? GetParamAsInt(this CefPostData postData, string paramName)
        {
            try
            {
                // Text that is not a plain integer, such as "1.5" or "abc", fails int.Parse and
                // returns null.
                return int.Parse(Encoding.UTF8.GetString(GetData(postData, paramName)));
            }
            catch
            {
                return null;
            }
        }

        public static bool? GetParamAsBool(this CefPostData postData, string paramName)
        {
            try
            {
                var json = GetParamAsInt(postData, paramName);
                // Nonzero maps to true and 0 to false; a value like "true" is not an int, so json
                // is null, .Value throws and the result is null.
                return System.Convert.ToBoolean(json.Value);
            }
            catch
            {
                return null;
            }
        }
    }
}
