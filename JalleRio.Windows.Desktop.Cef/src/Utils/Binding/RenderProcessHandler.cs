/*
 * Adds nothing to CEF's base render-process handler; every callback keeps its default behavior.
 */
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Utils.Binding
{
    public class RenderProcessHandler : CefRenderProcessHandler
    {
    }
}
