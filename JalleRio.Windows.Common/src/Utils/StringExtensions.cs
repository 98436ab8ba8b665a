/*
 * File-extension constants with a helper that appends an extension when it is missing. Also
 * HttpStatusCode helpers that render a code as its number and test for the 2xx success range.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Common.Utils
{
    public static class FileExtensions
    {
        public const string Swf = ".swf";
        public const string Keg = ".keg";
        public const string Xml = ".xml";
        public const string Css = ".css";
        public const string Pez = ".pez";
        public const string Jpg = ".jpg";
        public const string Jpeg = ".jpeg";
        public const string Ppt = ".ppt";
        public const string Pptx = ".pptx";
        public const string Pdf = ".pdf";
        public const string Exe = ".exe";
        public const string Flv = ".flv";
        public const string F4v = ".f4v";
        public const string Mp4 = ".mp4";
        public const string Pbizw = ".pbizw";
        public const string Png = ".png";

        public static string EnsureExtension(this string path, string extension)
        {
            // The check ignores case: "deck.PPTX" with ".pptx" is returned as is, while "deck"
            // becomes "deck.pptx".
            if (!path.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
            {
                return path + extension;
            }
            return path;
        }

        /// <summary>
        /// Groups the .ppt and .pptx constants for checks that accept either one.
        /// </summary>
        public static readonly string[] PptExtensions = { Ppt, Pptx };
    }

    public static class HttpStatusCodeExtensions
    {
        public static string ToCodeString(this HttpStatusCode? statusCodeNullable)
        {
            // A null status renders as an empty string rather than a number.
            if (statusCodeNullable.HasValue)
            {
                return statusCodeNullable.Value.ToCodeString();
            }
            return string.Empty;
        }

        public static string ToCodeString(this HttpStatusCode statusCode)
        {
            // Renders the numeric code, so NotFound becomes "404" rather than the enum name.
            return ((int)statusCode).ToString();
        }

        public static bool IsSuccessStatusCode(this int statusCode)
        {
            // Both ends are inclusive: 200 and 299 count as success, 199 and 300 do not.
            return (statusCode >= 200) && (statusCode <= 299);
        }

        public static bool IsSuccessStatusCode(this HttpStatusCode statusCode)
        {
            return ((int)statusCode).IsSuccessStatusCode();
        }
    }
}
