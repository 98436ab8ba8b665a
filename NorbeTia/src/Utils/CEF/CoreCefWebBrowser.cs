/*
 * Embeds a browser view whose keyboard and fullscreen hooks do nothing. It lets only a fixed set
 * of help pages, plus any address under the support search path, open as pop-ups.
 */
using System.Collections.Generic;
using System.Windows.Input;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef
{
    public class CoreCefWebBrowser : LorvinoCefWebBrowser
    {
        public CoreCefWebBrowser(ICefRequestHandler requestHandler, ICefToNativeMessageProcessor cefToNativeMessageProcessor,
            IDiagnosticsLoggingHelper diagnosticsLoggingHelper, IDialogDisplayer dialogDisplayer, Lid lorvinoLid)
            : base(requestHandler, dialogDisplayer, null, WindowId.CreateLorvinoWindowId(lorvinoLid))
        {
        }

        /// <summary>
        /// Returns false for every key and modifier, so no raw key press is treated as handled
        /// here.
        /// </summary>
        protected override bool HandleRawKeyDownEvent(Key key, ModifierKeys modifier)
        {
            return false;
        }

        protected override void HandleDebugRawKeyDownEvent(Key key)
        {
        }

        public override void HandleFullscreen(bool fullscreen)
        {
        }

        /// <summary>
        /// As with raw keys, no key press with any event flags is reported as handled.
        /// </summary>
        public override bool HandleKeyDownEvent(Key key, CefEventFlags modifiers)
        {
            return false;
        }


        /// <summary>
        /// Tries the exact set lookup first, then the prefix test. A listed address without its
        /// trailing slash, or with https in place of http, is refused, while any address that
        /// continues the support search path passes. url must not be null, since StartsWith runs on
        /// it whenever the lookup misses.
        /// </summary>
        public override bool IsOnlineUrlAvailableForPopup(string url)
        {
            return allowedUrls.Contains(url) || url.StartsWith("https://lorvino.com/support/search/");
        }

        /// <summary>
        /// The default string comparer is ordinal and case-sensitive, so each entry must keep its
        /// exact scheme, case and trailing slash to match.
        /// </summary>
        static readonly HashSet<string> allowedUrls = new HashSet<string>
        {
            "https://lorvino.com/support/article/creating/my-content/",
            "http://lorvino.com/learn/css-editor/",
            "http://lorvino.com/terms-of-use/",
            "http://lorvino.com/learn/keyboard-shortcuts/"
        };
    }
}
