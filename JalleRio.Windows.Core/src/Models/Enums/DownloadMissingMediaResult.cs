/*
 * Outcome of a missing-media download; default value 0 is Success.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum DownloadMissingMediaResult
    {
        Success,

        Unknown,

        Fail,
    }
}
