/*
 * An empty CefClient, used here to host the DevTools popup.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF
{
    using Xilium.CefGlue;

    public class DefaultCefClient : CefClient
    {
    }
}
