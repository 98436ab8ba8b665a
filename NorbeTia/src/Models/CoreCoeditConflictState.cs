/*
 * Outcome of comparing local and online coedit copies: no conflict, download, upload, or a
 * conflict.
 */
namespace NorbeTia.Models
{
    public enum CoreCoeditConflictState
    {
        NoConflict,
        DownloadOnlineVersion,
        UploadOfflineVersion,
        Conflict,
    }
}
