/*
 * Choice for an old lorvino version: cancel, open it, or download newer.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum OpenOldLorvinoAction
    {
        Cancel,

        OpenOldLorvino,

        DownloadNewerVersion,
    }
}
