/*
 * Media conversion states. Their implicit values run 0 to 7 in declaration order, so Fetching,
 * listed last, is 7.
 */
namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults
{
    public enum MediaConversionStatus
    {
        Initialized,
        Queued,
        Started,
        Converting,
        Uploading,
        Finished,
        Failed,
        Fetching
    }
}
