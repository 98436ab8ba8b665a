/*
 * Five severities in ascending order, Debug through Fatal, with underlying values 0 to 4.
 */
namespace JalleRio.Windows.Logging.Models
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
    }
}
