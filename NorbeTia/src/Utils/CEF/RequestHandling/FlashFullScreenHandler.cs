/*
 * Intercepts three fixed lorvino.com URLs that the Flash editor requests to enter fullscreen,
 * leave fullscreen or take focus. Each one becomes a view-manager call on the editor window
 * identified by the current document's Lid. The call is queued to the UI thread, and an empty
 * response is returned without waiting for it.
 */
using JalleRio.Windows.Core.Models.Platform;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    /// <summary>
    /// Handles cef requests for flash fullscreen tries.
    /// </summary>
    public class FlashFullScreenHandler : BaseResourceLoader, IFlashFullScreenHandler
    {
        private readonly IViewManager viewManager;
        private const string FlashEnterFullscreenRequestUrl = "https://lorvino.com/fullscreen/enter";
        private const string FlashLeaveFullscreenRequestUrl = "https://lorvino.com/fullscreen/leave";
        private const string FlashFocusOnFlashEditorRequestUrl = "https://lorvino.com/request/focus/on/flash";

        public FlashFullScreenHandler(IViewManager viewManager)
        {
            this.viewManager = viewManager;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            // The comparison is exact, so a query string or trailing slash leaves the request
            // unhandled here.
            var url = request.Url;
            return url == FlashEnterFullscreenRequestUrl ||
                   url == FlashLeaveFullscreenRequestUrl ||
                   url == FlashFocusOnFlashEditorRequestUrl;
        }

        public override Task<CefRequestResponse> ProcessRequestAsync(CefRequest request)
        {
            var url = request.Url;
            if (url == FlashEnterFullscreenRequestUrl)
            {
                ExecuteOnUIThreadAsync(
                    () => viewManager.ShowLorvinoEditorWindowInFullScreen(WindowId.CreateLorvinoWindowId(this.LorvinoDescriptor.Lid)));
                return this.GetEmptyResponseAsync();
            }
            if (url == FlashLeaveFullscreenRequestUrl)
            {
                ExecuteOnUIThreadAsync(() => viewManager.RestoreLorvinoEditorWindow(WindowId.CreateLorvinoWindowId(this.LorvinoDescriptor.Lid)));
                return this.GetEmptyResponseAsync();
            }
            if (url == FlashFocusOnFlashEditorRequestUrl)
            {
                ExecuteOnUIThreadAsync(() => viewManager.FocusOnEditor(WindowId.CreateLorvinoWindowId(this.LorvinoDescriptor.Lid)));
                return this.GetEmptyResponseAsync();
            }

            // Any other URL returns null rather than a response, so this method relies on
            // IsProcessingRequest having accepted the request first.
            return null;

        }
    }
}
