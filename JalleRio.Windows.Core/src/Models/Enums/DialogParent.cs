/*
 * Which window a dialog belongs to: main shell or a lorvino.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum DialogParent
    {
        MainShell,

        Lorvino
    }
}
