/*
 * Carries a download's optional total size and a progress value.
 */
namespace JalleRio.Windows.Common.Services.Models
{
    public class DownloadProgress
    {
        public long? TotalFileSizeInBytes { get; set; }
        public double ProgressValue { get; set; }
    }
}
