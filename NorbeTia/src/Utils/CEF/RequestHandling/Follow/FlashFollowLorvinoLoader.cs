/*
 * Serves the page for a follow window and passes the page's focus and fullscreen requests on to
 * the view manager. The page and its URL come from the FollowHtml object given to SetFollowHtml.
 * SetFollowHtml must be called before any request arrives, because matching the start URL and
 * building each window id both read that object. Each window action is queued on the UI thread,
 * and the browser gets an empty response at once without waiting for the action.
 */
using JalleRio.Windows.Core.Models.Platform;
using CefGlue = Xilium.CefGlue;
using JalleRio.Windows.Core;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace NorbeTia.Utils.Cef.RequestHandling.Follow
{
    public class FlashFollowLorvinoLoader : BaseResourceLoaderWithUrlMapping, IFlashFollowLorvinoLoader
    {
        private readonly IViewManager viewManager;
        /// <summary>
        /// Null until SetFollowHtml is called, and replaced whenever it is called again; each later
        /// request uses the newest value.
        /// </summary>
        private FollowHtml followHtml;

        public FlashFollowLorvinoLoader(ICefRequestResponseFactory cefRequestResponseFactory, IViewManager viewManager)
            : base(cefRequestResponseFactory)
        {
            this.viewManager = viewManager;
        }

        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            // The start-URL mapping matches on the stored page's URL, which can change at run
            // time, so it uses a predicate rather than a fixed URL like the three action URLs.
            return new UrlMappingBase[]
                       {
                           new CustomUrlActionMapping(IsStartUrl, LoadFollowHtml),
                           new ExactUrlActionMapping("https://lorvino.com/request/focus/on/flash", SetFocus),
                           new ExactUrlActionMapping("https://lorvino.com/fullscreen/enter", EnterFullscreen),
                           new ExactUrlActionMapping("https://lorvino.com/fullscreen/leave", ExitFullscreen),
                       };
        }

        private CefRequestResponse SetFocus(CefGlue.CefRequest arg)
        {
            // The UI call is not awaited, so the empty response returns before the editor has
            // taken focus.
            ExecuteOnUIThreadAsync(() => { viewManager.FocusOnEditor(WindowId.CreateFollowWindowId(followHtml)); });
            return GetEmptyResponse();
        }

        private CefRequestResponse EnterFullscreen(CefGlue.CefRequest arg)
        {
            // The window id is rebuilt from the current page on each call instead of being cached,
            // so it follows any later SetFollowHtml.
            ExecuteOnUIThreadAsync(() => { viewManager.ShowLorvinoEditorWindowInFullScreen(WindowId.CreateFollowWindowId(followHtml)); });
            return GetEmptyResponse();
        }

        private CefRequestResponse ExitFullscreen(CefGlue.CefRequest arg)
        {
            ExecuteOnUIThreadAsync(() => { viewManager.RestoreLorvinoEditorWindow(WindowId.CreateFollowWindowId(followHtml)); });
            return GetEmptyResponse();
        }

        private bool IsStartUrl(CefGlue.CefRequest request)
        {
            // Exact, case-sensitive string comparison: a query string or a trailing slash the
            // stored URL lacks makes the start URL miss.
            return request.Url == followHtml.Url;
        }

        public void SetFollowHtml(FollowHtml followHtml)
        {
            this.followHtml = followHtml;
        }

        private CefRequestResponse LoadFollowHtml(CefGlue.CefRequest request)
        {
            // The stored page content is served as-is for the start URL and is never fetched over
            // the network.
            return followHtml.Content.ToResponse();
        }
    }
}
