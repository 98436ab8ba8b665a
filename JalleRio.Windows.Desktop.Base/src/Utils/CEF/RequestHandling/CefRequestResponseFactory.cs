/*
 * Builds CEF responses from packaged resources. These are either files read through the caching
 * file manager relative to the executable's directory, or embedded resources under an
 * Assets.Editor name prefix. Embedded resources that begin with a UTF-8 byte order mark are
 * re-read through the text resource reader and turned back into bytes, rather than returned raw.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling
{
    using System;
    using System.IO;
    using System.Linq;
    using Common.Interfaces.IO;
    using Common.Utils;
    using Core.Interfaces.Platform;
    using Interfaces;
    using Models;
    using UrlMapping;

    public class CefRequestResponseFactory : ICefRequestResponseFactory
    {
        /// <summary>
        /// The UTF-8 byte order mark EF BB BF.
        /// </summary>
        private static readonly byte[] Utf8InitialBytes = {239, 187, 191};

        private readonly ICachingFileManager cachingFileManager;

        private readonly IEmbeddedResourceManager embeddedResourceManager;

        private readonly string baseLocation;

        public CefRequestResponseFactory(ICachingFileManager cachingFileManager, IEmbeddedResourceManager embeddedResourceManager)
        {
            this.cachingFileManager = cachingFileManager;
            this.embeddedResourceManager = embeddedResourceManager;

            // Resolved once, so relative paths such as "js/app.js" are read from this directory
            // plus "js\app.js".
            this.baseLocation = AssemblyHelper.GetExecutingAssemblyDirectoryPath();
        }

        public CefRequestResponse CreateResponseFromResource(CefRequestResponseDetails responseDetails, ResourceType resourceType, string resourcePath)
        {
            // Relative file paths are files under the executable directory, with url slashes turned into
            // Windows separators; anything else is an embedded resource.
            byte[] data = resourceType == ResourceType.RelativeFilePath ?
                this.cachingFileManager.ReadAllBytes(Path.Combine(this.baseLocation, resourcePath.Replace('/', '\\'))) :
                this.GetResponseDataFromEmbeddedResource(resourcePath);

            return new CefRequestResponse(responseDetails, data);
        }

        private byte[] GetResponseDataFromEmbeddedResource(string path)
        {
            // The path is appended unchanged: "js/app.js" is looked up as
            // "Assets.Editor.js/app.js".
            string relativePath = $@"Assets.Editor.{path}";
            var embeddedData = this.embeddedResourceManager.ReadBinaryResourceFile(relativePath);

            // Resources shorter than three bytes skip the check, which also keeps BlockCopy within
            // range.
            if (embeddedData.Length >= Utf8InitialBytes.Length)
            {
                var possibleByteOrderMark = new byte[Utf8InitialBytes.Length];
                Buffer.BlockCopy(embeddedData, 0, possibleByteOrderMark, 0, Utf8InitialBytes.Length);

                if (possibleByteOrderMark.SequenceEqual(Utf8InitialBytes))
                {
                    // Only resources with the mark take the text route; all others are returned
                    // byte for byte.
                    embeddedData = this.embeddedResourceManager.ReadResourceFile(relativePath).ToByteArray();
                }
            }

            return embeddedData;
        }
    }
}
