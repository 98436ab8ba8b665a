/*
 * Describes the stages of an application update as a class hierarchy, so consumers can branch on
 * the runtime type of each event. Checking, downloading and installing carry no payload or only
 * progress. Downloaded and installed events carry the update's information through the generic
 * base, typed by a subclass of UpdateInfo.
 */
namespace JalleRio.Windows.Desktop.Utils.Update
{
    public abstract class ApplicationUpdateEvent
    {
    }

    public sealed class CheckingForUpdate : ApplicationUpdateEvent
    {
    }

    public sealed class DownloadingUpdate : ApplicationUpdateEvent
    {
        public DownloadingUpdate(double progressValue)
        {
            ProgressValue = progressValue;
        }

        /// <summary>
        /// The single-argument constructor leaves DownloadSizeInMB at 0, so 0 can mean the size was
        /// not supplied.
        /// </summary>
        public DownloadingUpdate(double progressValue, int downloadSizeInMB)
            : this(progressValue)
        {
            DownloadSizeInMB = downloadSizeInMB;
        }

        public double ProgressValue { get; }

        public int DownloadSizeInMB { get; }
    }

    public sealed class InstallingUpdate : ApplicationUpdateEvent
    {
        public InstallingUpdate(double progress)
        {
            ProgressValue = progress;
        }

        public double ProgressValue { get; }
    }

    /// <summary>
    /// Generic base for events that refer to a concrete update; T limits the payload to UpdateInfo
    /// or a subclass.
    /// </summary>
    public abstract class ApplicationUpdateEvent<T> : ApplicationUpdateEvent
        where T : UpdateInfo
    {
        public ApplicationUpdateEvent(T updateInfo)
        {
            UpdateInfo = updateInfo;
        }

        public T UpdateInfo { get; }
    }

    /// <summary>
    /// Raised once the update payload has been fully downloaded.
    /// </summary>
    public sealed class UpdateDownloaded<T> : ApplicationUpdateEvent<T>
        where T : UpdateInfo
    {
        public UpdateDownloaded(T updateInfo)
            : base(updateInfo)
        {
        }
    }

    /// <summary>
    /// Raised once the update has been installed.
    /// </summary>
    public sealed class UpdateInstalled<T> : ApplicationUpdateEvent<T>
        where T : UpdateInfo
    {
        public UpdateInstalled(T updateInfo)
            : base(updateInfo)
        {
        }
    }
}
