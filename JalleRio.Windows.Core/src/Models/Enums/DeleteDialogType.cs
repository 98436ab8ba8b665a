/*
 * Kind of delete dialog: online, offline or local lorvino.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum DeleteDialogType
    {
        Online,

        Offline,

        Local,
    }
}
