/*
 * Contract for writing a plain text message at one of five severities, one method per level.
 */
namespace JalleRio.Windows.Logging
{
    public interface ILoggerWrapper
    {
        void Info(string message);

        void Warn(string message);

        void Debug(string message);

        void Fatal(string message);

        void Error(string message);
    }
}
