/*
 * Names the outcome logged for a step, and each member's LogFieldValue attribute gives the text
 * that is written; values run from zero in declaration order.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    /// <summary>
    /// Outcome of a step; "retry" is also an action label.
    /// </summary>
    public enum StatusLogFieldValues
    {
        /// <summary>
        /// Started comes first, so it is zero, which is the value of an unset field.
        /// </summary>
        [LogFieldValue("started")]
        Started,

        [LogFieldValue("successful")]
        Successful,

        [LogFieldValue("failed")]
        Failed,

        [LogFieldValue("retry")]
        Retry,

        [LogFieldValue("cancelled")]
        Cancelled,
        [LogFieldValue("call")]
        Call,
        [LogFieldValue("y")]
        Y,
        [LogFieldValue("n")]
        N,
        [LogFieldValue("try_done")]
        TryDone,
        [LogFieldValue("all_ok")]
        AllOk,
        /// <summary>
        /// Ended and Finished log different texts, so a search must match both.
        /// </summary>
        [LogFieldValue("ended")]
        Ended,
        [LogFieldValue("finished")]
        Finished,
        [LogFieldValue("before_retry")]
        BeforeRetry,
        [LogFieldValue("error_remote")]
        Error_Remote,
        [LogFieldValue("server_error")]
        ServerError,
        [LogFieldValue("no_action_taken")]
        NoActionTaken,
    }
}
