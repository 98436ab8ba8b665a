/*
 * Outcomes of a media download: success, failure, or one of two server-side cases. Each carries a
 * snake_case log string through LogFieldValue.
 */
namespace JalleRio.Windows.Common.Services.Models
{
    using Logging;

    public enum MediaDownloadResult
    {
        [LogFieldValue("successful")]
        Success,

        [LogFieldValue("failed")]
        Failed,

        [LogFieldValue("not_accessible_in_server")]
        NotAccessibleInServer,

        [LogFieldValue("not_found_in_server")]
        NotFoundInServer
    }
}
