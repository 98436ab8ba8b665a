/*
 * Stages of checking for and downloading an update, including no update found and download
 * failure.
 */
namespace NorbeTia.Models.Update
{
    public enum CheckForUpdateStatus
    {
        CheckingAppCast,
        NoUpdateFound,
        DownloadingUpdate,
        DownloadFailed
    }
}
