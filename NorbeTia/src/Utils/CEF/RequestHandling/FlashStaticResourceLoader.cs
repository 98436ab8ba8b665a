/*
 * Maps URLs requested by the browser to local content, so Flash pages load their player skin,
 * scripts, styles, images, modules and template data from embedded resources or files relative to
 * the app instead of the network. Each mapping pairs a URL rule with a target: an exact URL, a
 * regular expression whose captured text fills the target pattern, or a URL prefix bound to an
 * action. Embedded resource names use dot separators, while relative file paths use backslashes.
 * Requests to the analytics host get an empty response instead.
 */
namespace NorbeTia.Utils.Cef.RequestHandling
{
    using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
    using JalleRio.Windows.Desktop.Utils.CEF.Models;
    using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
    using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;

    /// <summary>
    /// Only supplies the mapping table; matching requests and building responses come from the base
    /// class.
    /// </summary>
    public class FlashStaticResourceLoader : BaseResourceLoaderWithUrlMapping, IFlashStaticResourceLoader
    {
        /// <summary>
        /// The factory is only forwarded to the base class, which uses it for the responses it
        /// builds.
        /// </summary>
        public FlashStaticResourceLoader(ICefRequestResponseFactory cefRequestResponseFactory)
            : base(cefRequestResponseFactory)
        {
        }

        // Mapping is based on hitting url from browser.
        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            // The layout and chart-ui patterns also match URLs the generic /js/ pattern would
            // match, so they come before it to get their own resource names. In the module pattern
            // the greedy group keeps everything up to the last dash, so
            // "/bin/modules/my-editor-a1b2.swf" becomes "flash.modules.my-editor.swf", while a
            // version containing dots does not match. In the symbol and template patterns only the
            // list or categories part is used, so "list_v2.json" maps to "list.json". The first
            // diagram pattern drops the drawing id folder, so both diagram patterns read from one
            // folder.
            return new UrlMappingBase[]
                {
                    // Player skin
                    new ExactUrlResourceMapping(
                        "https://cdn-a.slides.example/bin/SkinOverPlaySeekMute.swf",
                        "flash.SkinOverPlaySeekMute.swf",
                        ResourceType.EmbeddedResource),

                    // JS resources
                    new RegexUrlResourceMapping(
                        @"\/jsi18n\/$",
                        "flash.js.jsi18n.js",
                        ResourceType.EmbeddedResource), // this is in the html, but needs the app base path as a parameter. Just serve it.
                    new RegexUrlResourceMapping(
                        @"\/layout-js-flash-[^\.]+\.js$",
                        "flash.js.layout-js-flash.js",
                        ResourceType.EmbeddedResource), // note the - instead of .
                    new RegexUrlResourceMapping(
                        @"\/client-ui-chart-ui-[^\.]+\.js$",
                        "flash.js.client-ui-chart-ui.js",
                        ResourceType.EmbeddedResource), // note the - instead of .
                    new RegexUrlResourceMapping(
                        @"\/js\/([^\/]+)\.js$",
                        "flash.js.{0}.js",
                        ResourceType.EmbeddedResource),
                    new RegexUrlResourceMapping(
                        @"\/css\/([^\/]+)\.css$",
                        "flash.css.{0}.css",
                        ResourceType.EmbeddedResource),

                    // Images
                    new RegexUrlResourceMapping(
                        @"^https:\/\/slides\.example\/images\/([^\/]+)$",
                        @"flash.images.{0}",
                        ResourceType.EmbeddedResource),

                    // modules
                    new RegexUrlResourceMapping(
                        @"\/bin\/modules\/(.*)-[^\.]+\.swf$",
                        @"flash.modules.{0}.swf",
                        ResourceType.EmbeddedResource), // note the -, not . before version numbers.

                    // Dictionaries
                    new RegexUrlResourceMapping(
                        @"\/assets\/dictionaries\/([^\/]+)\/([^\/]+)$",
                        @"flash\resources\dictionaries\{0}\{1}",
                        ResourceType.RelativeFilePath),

                    // Layouts
                    new RegexUrlResourceMapping(
                        @"^https?:\/\/s3\.amazonaws\.com\/prezitemplates\/layout-thumbnails\/([^\/\?]+)\??$",
                        @"flash\resources\layouts\{0}",
                        ResourceType.RelativeFilePath),

                    // Diagrams
                    new RegexUrlResourceMapping(
                        @"^https?:\/\/s3\.amazonaws\.com\/prezitemplates\/templateadmin-drawing\/[^\/]+\/([^\/\?]+)\??$",
                        @"flash\resources\diagrams\{0}",
                        ResourceType.RelativeFilePath), // available in a folder per drawing id.
                    new RegexUrlResourceMapping(
                        @"^https?:\/\/s3\.amazonaws\.com\/prezitemplates\/templateadmin-drawing\/([^\/\?]+)\??$",
                        @"flash\resources\diagrams\{0}",
                        ResourceType.RelativeFilePath),

                    // Symbols
                    new RegexUrlResourceMapping(
                        @"^https?:\/\/s3\.amazonaws\.com\/prezitemplates\/templateadmin-symbol\/(list|categories)([^\.]*).json\??$",
                        @"flash\resources\symbols\{0}.json",
                        ResourceType.RelativeFilePath),

                    // Templates
                    new RegexUrlResourceMapping(
                        @"^https?:\/\/s3\.amazonaws\.com\/prezitemplates\/templateadmin\/(list|categories)([^\.]*).json\??$",
                        @"flash\resources\templates\{0}.json",
                        ResourceType.RelativeFilePath),

                    // Discard some not needed request
                    new StartsWithUrlActionMapping(
                        "https://ssl.google-analytics.com",
                        _ => GetEmptyResponse()),
                };
        }
    }
}
