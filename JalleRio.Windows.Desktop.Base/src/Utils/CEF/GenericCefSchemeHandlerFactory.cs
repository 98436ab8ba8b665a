/*
 * A CEF scheme handler factory that answers each handler request with Clone() of the one resource
 * handler it was given, ignoring the browser, frame, scheme and request.
 */
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF
{
    public class GenericCefSchemeHandlerFactory<T> : CefSchemeHandlerFactory where T : ICefResourceHandler
    {
        private readonly T cefResourceHandler;

        public GenericCefSchemeHandlerFactory(T cefResourceHandler)
        {
            this.cefResourceHandler = cefResourceHandler;
        }

        protected override CefResourceHandler Create(CefBrowser browser, CefFrame frame, string schemeName, CefRequest request)
        {
            return this.cefResourceHandler.Clone();
        }
    }
}
