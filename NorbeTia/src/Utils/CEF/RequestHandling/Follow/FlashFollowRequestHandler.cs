/*
 * Request handler for follow windows; it hands resource loading to the follow resource handler and
 * passes each new follow page on to it.
 */
using CefGlue = Xilium.CefGlue;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;


namespace NorbeTia.Utils.Cef.RequestHandling.Follow
{
    public class FlashFollowRequestHandler : BaseCefRequestHandler, IFlashFollowCefRequestHandler
    {
        private readonly IFlashFollowResourceHandler flashResourceHandler;

        public FlashFollowRequestHandler(IFlashFollowResourceHandler flashResourceHandler)
            : base(flashResourceHandler)
        {
            // Also kept here because the base type stores the handler only as its own resource
            // handler, and SetFollowHtml needs this specific interface.
            this.flashResourceHandler = flashResourceHandler;
        }

        public void SetFollowHtml(FollowHtml followHtml)
        {
            flashResourceHandler.SetFollowHtml(followHtml);
        }
    }
}
