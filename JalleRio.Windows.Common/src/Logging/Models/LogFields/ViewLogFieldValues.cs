namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    /// <summary>
    /// Views a log entry can refer to; Search is 0, so None is not the default.
    /// </summary>
    public enum ViewLogFieldValues
    {
        [LogFieldValue("search")]
        Search,

        [LogFieldValue("local")]
        Local,

        [LogFieldValue("synced")]
        Synced,
        [LogFieldValue("drive")]
        Drive,
        [LogFieldValue("online")]
        Online,
        [LogFieldValue("none")]
        None,
    }
}
