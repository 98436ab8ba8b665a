/*
 * Translates CEF key events into WPF terms. The Windows virtual key code becomes a WPF Key. The
 * CEF modifier bit set is split into single flags, and each flag is looked up in a fixed table and
 * ORed into a WPF ModifierKeys value.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF
{
    using System.Collections.Generic;
    using System.Windows.Input;
    using Xilium.CefGlue;

    public static class CefKeyboardHandlerExtensions
    {
        /// <summary>
        /// Only Shift, Control and Alt are mapped; any other CEF flag set on the event is dropped.
        /// </summary>
        private static Dictionary<CefEventFlags, ModifierKeys> modifierMapping = new Dictionary<CefEventFlags, ModifierKeys>()
        {
            { CefEventFlags.ShiftDown, ModifierKeys.Shift },
            { CefEventFlags.ControlDown, ModifierKeys.Control },
            { CefEventFlags.AltDown, ModifierKeys.Alt },
        };

        public static Key GetWpfKey(this CefKeyEvent keyEvent)
        {
            return KeyInterop.KeyFromVirtualKey(keyEvent.WindowsKeyCode);
        }

        public static ModifierKeys GetWpfModifiers(this CefKeyEvent keyEvent)
        {
            var result = ModifierKeys.None;

            foreach (var flag in keyEvent.Modifiers.GetCefModifierFlags())
            {
                ModifierKeys wpfModifier;
                if (modifierMapping.TryGetValue(flag, out wpfModifier))
                {
                    result = AttachModifier(result, wpfModifier);
                }
            }

            return result;
        }

        private static ModifierKeys AttachModifier(ModifierKeys modifiers, ModifierKeys toAttach)
        {
            // Equivalent to a bitwise OR, since None is zero; e.g. Shift followed by Control gives
            // Shift|Control.
            return modifiers == ModifierKeys.None ? toAttach : (modifiers | toAttach);
        }

        public static IEnumerable<CefEventFlags> GetCefModifierFlags(this CefEventFlags input)
        {
            // Walks every declared CefEventFlags member and yields those whose bits are all set in
            // input. A zero-valued member, if the enum declares one, passes HasFlag and is yielded
            // too, but the mapping table ignores it.
            foreach (var availableFlag in System.Enum.GetValues(input.GetType()))
                if (input.HasFlag((System.Enum)availableFlag))
                {
                    yield return (CefEventFlags)availableFlag;
                }
        }
    }
}
