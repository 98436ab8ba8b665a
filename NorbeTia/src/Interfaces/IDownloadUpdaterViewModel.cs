/*
 * Screen for an update download with a process id, a size in megabytes, a progress value, a
 * CheckForUpdateStatus and an explicit Close.
 */
using Caliburn.Micro;

namespace NorbeTia.Interfaces
{
    using Models.Update;

    public interface IDownloadUpdaterViewModel : IScreen
    {
        string ProcessId { get; }

        int DownloadSizeInMB { get; set; }

        double ProgressValue { get; set; }

        CheckForUpdateStatus Status { get; set; }

        void Close();
    }
}
