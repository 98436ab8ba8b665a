/*
 * Immutable upload progress snapshot: total bytes when known, bytes sent so far and a progress
 * value.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Common.Services.Models
{
    public class UploadProgress
    {
        public UploadProgress(long? totalBytes, long bytesTransferred, double progressValue)
        {
            TotalBytes = totalBytes;
            BytesTransfered = bytesTransferred;
            ProgressValue = progressValue;
        }

        /// <summary>
        /// May be null, so consumers must not assume a total is present.
        /// </summary>
        public long? TotalBytes { get; }
        public long BytesTransfered { get; }
        public double ProgressValue { get; }
    }
}
