/*
 * Declares a CefGlue keyboard handler that reports its KeyboardHandlingType and handles key-down
 * and raw key-down events, each returning a bool.
 */
using Xilium.CefGlue;

using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface ICefKeyboardHandler
    {
        KeyboardHandlingType KeyboardHandlingType { get; }

        bool OnKeyDownEvent(CefKeyEvent keyEvent);

        bool OnRawKeyDownEvent(CefKeyEvent keyEvent);
    }
}
