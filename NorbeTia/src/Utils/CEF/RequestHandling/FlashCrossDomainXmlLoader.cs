/*
 * Serves Flash cross-domain policy files for URLs ending in /crossdomain.xml. Two search-related
 * hosts are downloaded live. static.lorvino.com and other hosts are read from embedded resources
 * named after the host. If no bytes were obtained, the request falls back to one of two dummy
 * policies, chosen by whether the URL mentions lorvino.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    /// <summary>
    /// Handles cef requests for crossdomain.xml files for flash.
    /// </summary>
    public class FlashCrossDomainXmlLoader : BaseResourceLoader, IFlashCrossDomainXmlLoader
    {
        private readonly IEmbeddedResourceManager embeddedResourceManager;
        private readonly IBinaryDownloaderService binaryDownloaderService;
        private static readonly String[] OnlineFeaturesRelatedUrls = 
        {
            "search.lorvino.com/crossdomain.xml",
            "objectlibrary.lorvino.com/crossdomain.xml"
        };

        public FlashCrossDomainXmlLoader(IEmbeddedResourceManager embeddedResourceManager, IBinaryDownloaderService binaryDownloaderService)
        {
            this.embeddedResourceManager = embeddedResourceManager;
            this.binaryDownloaderService = binaryDownloaderService;
        }

        #region BaseResourceLoader

        public override bool IsProcessingRequest(CefRequest request)
        {
            return request.Url.EndsWith("/crossdomain.xml");
        }

        public override async Task<CefRequestResponse> ProcessRequestAsync(CefRequest request)
        {
            var url = request.Url;

            byte[] xmlContentAsBytes = null;
            // The test is EndsWith on the full URL, so both the http and https forms of these two
            // hosts are downloaded rather than read from resources.
            if (OnlineFeaturesRelatedUrls.Any(onlineUrl => url.EndsWith(onlineUrl)))
            {
                xmlContentAsBytes = await this.binaryDownloaderService.DownloadBytesAsync(url);
            }
            else if (url.EndsWith("static.lorvino.com/crossdomain.xml"))
            {
                xmlContentAsBytes = this.ReadEmbeddedResource("static.lorvino.com.xml");
            }
            else
            {
                var match = Regex.Match(url, @"https?:\/\/([^\/]+)\/crossdomain.xml");
                if (match.Success && match.Groups.Count > 1)
                {
                    xmlContentAsBytes = this.ReadEmbeddedResource(match.Groups[1].Value + ".xml");
                }
            }

            // some request needs any crossdomain.xml for lorvino or external domains
            if (xmlContentAsBytes == null)
            {
                // A substring test on the whole URL: any URL containing "lorvino." gets the
                // internal dummy policy. All others get the external one.
                if (url.Contains("lorvino."))
                {
                    xmlContentAsBytes = ReadEmbeddedResource("dummy.xml");
                }
                else
                {
                    xmlContentAsBytes = ReadEmbeddedResource("dummy.external.xml");
                }
            }

            return xmlContentAsBytes.ToResponse();
        }

        #endregion

        #region IFlashCrossDomainXmlLoader

        /// <summary>
        /// Prefixes the embedded asset folder to the name, so static.lorvino.com.xml is read as
        /// Assets.Editor.flash.crossdomain.static.lorvino.com.xml, and returns the content as
        /// bytes.
        /// </summary>
        protected byte[] ReadEmbeddedResource(String path)
        {
            return embeddedResourceManager.ReadResourceFile("Assets.Editor.flash.crossdomain." + path).ToByteArray();
        }

        #endregion
    }
}
