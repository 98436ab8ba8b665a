/*
 * Two keyboard handling modes: Default is implicitly 0 and UseCefKeyboardHandling is explicitly 1.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.Models
{
    public enum KeyboardHandlingType
    {
        Default,

        UseCefKeyboardHandling = 1,
    };
}
