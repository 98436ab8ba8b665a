/*
 * Answers the editor's style requests. The base loader takes its url mappings from
 * CreateOrderedUrlMappings, which pairs each app-generated style url or url pattern with a
 * handler. Style CSS is read synchronously from the local resource manager, keyed by the current
 * UI culture. Listing, creating and deleting user styles go to the user style service
 * asynchronously, and ToJsonResponse turns each result into a JSON answer through the
 * serialization helper.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    /// <summary>
    /// Serves the styles of the editor: a style's CSS from the local style cache of the current
    /// language, and the user's own styles through the user style service.
    /// </summary>
    public class FlashStylesHandler : BaseResourceLoaderWithUrlMapping, IFlashStylesHandler
    {
        private readonly IUserStyleService userStyleService;
        private readonly ILocalResourceManager localResourceManager;
        private readonly ILocalizationManager localizationManager;
        private readonly ISerializationHelper serializationHelper;

        public FlashStylesHandler(ICefRequestResponseFactory cefRequestResponseFactory, IUserStyleService userStyleService,
            ILocalResourceManager localResourceManager, ILocalizationManager localizationManager, ISerializationHelper serializationHelper)
            : base(cefRequestResponseFactory)
        {
            this.userStyleService = userStyleService;
            this.localResourceManager = localResourceManager;
            this.localizationManager = localizationManager;
            this.serializationHelper = serializationHelper;
        }

        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            // Create passes the request's post data as a form dictionary; delete passes the first
            // group captured by its regex as the style to remove.
            return new UrlMappingBase[]
            {
                new RegexUrlActionMapping(AppGeneratedRequestUrls.StyleUrlRegex, LoadStyleCss),
                new ExactUrlTaskMapping(AppGeneratedRequestUrls.ListUserStylesUrl, async _ => ToJsonResponse(await userStyleService.DownloadUserStylesListAsync())),
                new ExactUrlTaskMapping(AppGeneratedRequestUrls.CreateUserStyleUrl, async request => ToJsonResponse(await userStyleService.CreateNewUserStyleAsync(GetFormDataAsDictionary(request.PostData)))),
                new RegexUrlTaskMapping(AppGeneratedRequestUrls.DeleteUserStyleUrlRegex, async (_, groups) => ToJsonResponse(await userStyleService.DeleteUserStyleAsync(groups[0])))
            };
        }

        /// <summary>
        /// A style that was not downloaded yet gets an empty answer.
        /// </summary>
        private CefRequestResponse LoadStyleCss(CefRequest request, string[] groups)
        {
            // The current UI culture selects which language's style cache is searched.
            var culture = localizationManager.CurrentUICulture;
            // The first captured group names the style, so a group of "dark" asks for "dark.css".
            var cssFileName = groups[0] + ".css";
            // Availability is checked first, so LoadStyleCss is only called for an asset that is
            // there.
            if (!localResourceManager.IsStyleAssetAvailable(culture, cssFileName))
            {
                return GetEmptyResponse();
            }

            // The text/css MIME type lets the browser apply the body as a stylesheet.
            return localResourceManager.LoadStyleCss(culture, cssFileName).ToResponse(new CefRequestResponseDetails { MimeType = "text/css" });
        }

        /// <summary>
        /// A failed create or delete comes back from the service as null and is answered with "{}".
        /// </summary>
        private CefRequestResponse ToJsonResponse<T>(T result) where T : class
        {
            // The class constraint lets the result be compared with null; a non-null result is
            // serialized with the injected helper.
            return result == null ? GetEmptyJsonResponse() : result.ToJsonResponse(serializationHelper);
        }
    }
}
