/*
 * A keyboard handler that routes CEF key events to a supplied handler before CEF processes them.
 * Unless that handler selects CEF's own keyboard handling, KeyDown and RawKeyDown events go to its
 * callbacks. A key-up of Alt or F10 with no modifiers is swallowed, and every other event falls
 * through to the base behaviour.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF
{
    public class LorvinoCefKeyboardHandler : CefKeyboardHandler
    {
        private readonly ICefKeyboardHandler handler;

        private HashSet<Keys> freezingButtons;

        public LorvinoCefKeyboardHandler(ICefKeyboardHandler handler)
        {
            // setup
            this.handler = handler;
            // Keys.Menu is the Alt key; only key-up events for these keys with no modifiers are
            // intercepted.
            freezingButtons = new HashSet<Keys>
            {
                Keys.Menu,
                Keys.F10
            };
        }

        protected override bool OnPreKeyEvent(CefBrowser browser, CefKeyEvent keyEvent, System.IntPtr os_event, out bool isKeyboardShortcut)
        {
            // Returning false with no shortcut flag leaves every event to CEF.
            if (handler.KeyboardHandlingType == KeyboardHandlingType.UseCefKeyboardHandling)
            {
                isKeyboardShortcut = false;
                return false;
            }

            if (keyEvent.EventType == CefKeyEventType.KeyDown && handler.OnKeyDownEvent(keyEvent))
            {
                // A consumed event is reported as a shortcut, and returning true keeps CEF from
                // handling it.
                isKeyboardShortcut = true;
                return true;
            }

            if (keyEvent.EventType == CefKeyEventType.RawKeyDown && handler.OnRawKeyDownEvent(keyEvent))
            {
                isKeyboardShortcut = true;
                return true;
            }

            if (keyEvent.EventType == CefKeyEventType.KeyUp && freezingButtons.Contains((Keys)keyEvent.WindowsKeyCode) && keyEvent.Modifiers == CefEventFlags.None)
            {
                isKeyboardShortcut = true;
                return true;
            }

            return base.OnPreKeyEvent(browser, keyEvent, os_event, out isKeyboardShortcut);
        }
    }
}
