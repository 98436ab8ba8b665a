/*
 * Redirects browser requests for a remote editor's stylesheets, scripts, images and fonts to
 * resources embedded in the assembly, using the ordered mapping array the base class receives from
 * CreateOrderedUrlMappings. One mapping is an action rather than a resource: a JSONP image request
 * is answered by reading an already downloaded media file from the media store and returning it as
 * a base64 data URI wrapped in the requested callback. The media lookup uses the Lid of the
 * LorvinoDescriptor held by the base class.
 */
using System;
using System.Text.RegularExpressions;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    public class FlashAviaryResourceLoader : BaseResourceLoaderWithUrlMapping, IFlashAviaryResourceLoader
    {
        /// <summary>
        /// Matches a JavaScript identifier or a dotted chain of identifiers, such as "cb" or
        /// "ns.cb_1", and rejects text such as "cb()" or "a..b". The callback is written verbatim
        /// into the script returned by LoadBase64Image, so only names of this form are allowed
        /// through.
        /// </summary>
        private static readonly Regex CallbackNameRegex = new Regex(@"^[A-Za-z_$][A-Za-z0-9_$]*(\.[A-Za-z_$][A-Za-z0-9_$]*)*$", RegexOptions.CultureInvariant);

        private readonly IMediaStore mediaStore;
        private readonly IMediaManager mediaManager;

        public FlashAviaryResourceLoader(ICefRequestResponseFactory cefRequestResponseFactory, IMediaStore mediaStore, IMediaManager mediaManager)
            : base(cefRequestResponseFactory)
        {
            this.mediaStore = mediaStore;
            this.mediaManager = mediaManager;
        }

        /// <summary>
        /// The first three mappings match a partial path within the URL; the regex mappings after
        /// them match full remote URLs and build an embedded resource name from a template that
        /// uses the captured groups.
        /// </summary>
        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            // redirect existing local css and js files directly
            var aviaryCssMapping = new PartialUrlResourceMapping("aviary/aviary.css", "flash.aviary.aviary.css", ResourceType.EmbeddedResource);
            var featherCoreCssMapping = new PartialUrlResourceMapping("aviary/feather_core_minimum.css", "flash.aviary.aviary.feather.css.feather_core_minimum.css", ResourceType.EmbeddedResource);
            var aviaryJsMapping = new PartialUrlResourceMapping("aviary/aviary.js", "flash.aviary.aviary.js", ResourceType.EmbeddedResource);

            var featherCssRegexMapping = new RegexUrlResourceMapping(@"https:\/\/dme0ih8comzn4.cloudfront.net\/js\/feather\.js(.*)", "flash.aviary.feather.js.feather.js", ResourceType.EmbeddedResource);
            var featherCssInnerMapping = new RegexUrlResourceMapping(@"https:\/\/dme0ih8comzn4.cloudfront.net\/(\d*.\d*.\d*.\d*)\/css\/(.*)\.css(.*)", "flash.aviary.feather.css.{1}.css", ResourceType.EmbeddedResource);
            var featherJsControlsRegexMapping = new RegexUrlResourceMapping(@"https:\/\/dme0ih8comzn4.cloudfront.net\/(\d*.\d*.\d*.\d*)\/js\/feathercontrols_desktop_(.*)\.js(.*)", "flash.aviary.feather.js.feathercontrols_desktop_{1}.js", ResourceType.EmbeddedResource);
            // This general script pattern would also match feathercontrols_desktop_ URLs, so the
            // more specific controls mapping is listed before it in the returned array.
            var featherJsRegexMapping = new RegexUrlResourceMapping(@"https:\/\/dme0ih8comzn4.cloudfront.net\/(\d*.\d*.\d*.\d*)\/js\/(.*)\.js(.*)", "flash.aviary.feather.js.{1}.js", ResourceType.EmbeddedResource);
            // The last group accepts a three or four character extension, so both "png" and "jpeg"
            // style names reach the template.
            var featherImgRegexMapping = new RegexUrlResourceMapping(@"https:\/\/dme0ih8comzn4.cloudfront.net\/(\d*.\d*.\d*.\d*)\/images\/(.*)\.(.{3,4})", "flash.aviary.feather.images.{1}.{2}", ResourceType.EmbeddedResource);
            // The URL's captured groups are passed to LoadBase64Image as args. The pattern needs
            // the callback, url and underscore parameters in exactly that order.
            var loadBase64ImageMapping = new RegexUrlActionMapping(@"https:\/\/featherservices.aviary.com\/imgjsonpserver.aspx\?callback=(.*)&url=(.*)&_=(.*)", LoadBase64Image);
            var ttfxFontsRegexMapping = new RegexUrlResourceMapping(@"https:\/\/dme0ih8comzn4.cloudfront.net\/(.*).ttfx", "flash.aviary.fonts.{0}.ttfx", ResourceType.EmbeddedResource);

            return
                new UrlMappingBase[]
                    {                       
                        aviaryJsMapping,
                        aviaryCssMapping,
                        featherCoreCssMapping,
                        featherCssRegexMapping, 
                        featherCssInnerMapping,
                        featherJsControlsRegexMapping,
                        featherJsRegexMapping,
                        featherImgRegexMapping,
                        loadBase64ImageMapping,
                        ttfxFontsRegexMapping,
                    };
        }

        /// <summary>
        /// Validates the callback and the target URL, reads the image bytes from the media store,
        /// and returns a script response. Every failure path returns the empty response instead of
        /// an error.
        /// </summary>
        private CefRequestResponse LoadBase64Image(CefRequest request, string[] args)        
        {            
            // args[0] is the first capture group of the pattern, the callback name.
            var callback = args[0];
            var url = Uri.UnescapeDataString(GetQueryStringValue(request.Url, "url"));

            if(string.IsNullOrEmpty(callback) || string.IsNullOrEmpty(url))
            {
                return GetEmptyResponse();
            }

            if(!CallbackNameRegex.IsMatch(callback))
            {
                return GetEmptyResponse();
            }

            var imageBytes = LoadImageFromMediaStoreByUrl(url);

            if(imageBytes == null)
            {
                return GetEmptyResponse();
            }

            var base64 = Convert.ToBase64String(imageBytes);
            // The doubled braces emit literal braces, so callback "cb" with bytes encoding to
            // "AAAA" yields cb({"data":"data:image/jpeg;base64,AAAA"}). The MIME type is always
            // image/jpeg, whatever the stored file's format.
            return CefRequestResponseExtensions.ToResponse(string.Format("{0}({{\"data\":\"data:image/jpeg;base64,{1}\"}})", callback, base64));
        }

        /// <summary>
        /// Returns null when the URL cannot be turned into a media entity or when the store has no
        /// downloaded copy for the current Lid.
        /// </summary>
        public byte[] LoadImageFromMediaStoreByUrl(string mediaUrl)
        {
            var mediaEntity = mediaManager.CreateMediaEntity(mediaUrl);
            if (mediaEntity == null)
            {
                return null;
            }

            byte[] fileBytes = mediaStore.LoadIfDownloadedMedia(LorvinoDescriptor.Lid, mediaEntity);
            if (fileBytes == null)
            {
                return null;
            }

            return fileBytes;                        
        }
    }
}
