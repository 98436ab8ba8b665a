/*
 * Choice made in the updater view: remind later, or update now.
 */
namespace NorbeTia.Models.Update
{
    public enum UpdateViewResult
    {
        RemindMeLater,
        Update,
    }
}
