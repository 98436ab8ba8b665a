/*
 * Key-value pair for a log entry, with a flag saying whether the value may be overridden.
 */
namespace JalleRio.Windows.Common.Logging.Interfaces
{
    public interface ILogField
    {
        string Key { get; }
        object Value { get; }
        bool IsOverridingAllowed { get; }
    }
}
