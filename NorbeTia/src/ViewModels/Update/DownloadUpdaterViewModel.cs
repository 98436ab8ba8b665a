namespace NorbeTia.ViewModels.Update
{
    using Caliburn.Micro;
    using Models.Update;
    using NorbeTia.Interfaces;
    using JalleRio.Windows.Common.Logging;

    /// <summary>
    /// The viewmodel for the DownloadUpdaterView.
    /// </summary>
    public class DownloadUpdaterViewModel : Screen, IDownloadUpdaterViewModel
    {
        /// <summary>
        /// Kept as the raw value from the updater; the view binds it directly, so a change only
        /// raises a notification when the new value differs.
        /// </summary>
        private double progressValue;

        private int downloadSizeInMB;

        /// <summary>
        /// IsProgressBarVisible is derived from this field, so every write must go through the
        /// Status setter to keep the view in step.
        /// </summary>
        private CheckForUpdateStatus status;

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadUpdaterViewModel"/> class.
        /// </summary>
        /// <param name="processId">Identifier of the process, which is updated.</param>
        public DownloadUpdaterViewModel(string processId)
        {
            this.ProcessId = processId;
        }

        /// <summary>
        /// Gets identifier of the process, which is updated.
        /// </summary>
        public string ProcessId { get; }

        /// <summary>
        /// Gets a value indicating whether the progress bar should be visible.
        /// True if the status is the initial one (checking the appcast) or it is <see cref="CheckForUpdateStatus.DownloadingUpdate"/>, otherwise false.
        /// </summary>
        public bool IsProgressBarVisible => this.status == CheckForUpdateStatus.CheckingAppCast
                                         || this.status == CheckForUpdateStatus.DownloadingUpdate;

        /// <summary>
        /// Gets or sets the value to show the download progress bar at certain percentage.
        /// </summary>
        public double ProgressValue
        {
            get
            {
                return this.progressValue;
            }

            set
            {
                // Exact equality skips redundant PropertyChanged events; any change, even a tiny
                // fractional one, still notifies.
                if (this.progressValue == value)
                {
                    return;
                }

                this.progressValue = value;
                this.NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Gets or sets the value to show Download size in MB.
        /// </summary>
        public int DownloadSizeInMB
        {
            get
            {
                return this.downloadSizeInMB;
            }

            set
            {
                if (this.downloadSizeInMB == value)
                {
                    return;
                }

                this.downloadSizeInMB = value;
                this.NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Gets or sets the value to show the download progress based on status.
        /// </summary>
        public CheckForUpdateStatus Status
        {
            get
            {
                return this.status;
            }

            set
            {
                if (this.status == value)
                {
                    return;
                }

                this.status = value;
                this.NotifyOfPropertyChange();
                // IsProgressBarVisible has no backing field, so the view only re-reads it when
                // this extra notification is raised together with Status.
                this.NotifyOfPropertyChange(nameof(this.IsProgressBarVisible));
            }
        }

        /// <summary>
        /// Closes the download updater window.
        /// </summary>
        public void Close()
        {
            // TryClose lets Caliburn.Micro run its close guards, so the window may stay open if a
            // guard refuses.
            this.TryClose();
        }
    }
}
