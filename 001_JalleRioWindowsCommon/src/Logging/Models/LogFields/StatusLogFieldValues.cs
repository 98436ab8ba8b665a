namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    /// <summary>
    /// Outcome of a step; "retry" is also an action label.
    /// </summary>
    public enum StatusLogFieldValues
    {
        [LogFieldValue("started")]
        Started,

        [LogFieldValue("successful")]
        Successful,

        [LogFieldValue("failed")]
        Failed,

        [LogFieldValue("retry")]
        Retry,

        [LogFieldValue("cancelled")]
        Cancelled
    }
}
