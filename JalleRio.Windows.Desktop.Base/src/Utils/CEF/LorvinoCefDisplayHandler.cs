/*
 * A display handler that forwards CEF fullscreen-mode changes to the given fullscreen handler,
 * passing true on entering fullscreen and false on leaving it.
 */
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF
{
    public class LorvinoCefDisplayHandler : CefDisplayHandler
    {
        private readonly ICefFullscreenHandler fullscreenHandler;

        public LorvinoCefDisplayHandler(ICefFullscreenHandler fullscreenHandler)
        {
            this.fullscreenHandler = fullscreenHandler;
        }

        protected override void OnFullscreenModeChange(CefBrowser browser, bool fullscreen)
        {
            this.fullscreenHandler.HandleFullscreen(fullscreen);
        }
    }
}
