/*
 * Declares read-only details of a V8 script error: the message, source line, resource name, line
 * number, and the position and column ranges.
 */
namespace JalleRio.Windows.Desktop.Cef.Interfaces.Adapters
{
    public interface ICefV8Exception
    {
        string Message { get; }
        string SourceLine { get; }
        string ScriptResourceName { get; }
        int LineNumber { get; }
        int StartPosition { get; }
        int EndPosition { get; }
        int StartColumn { get; }
        int EndColumn { get; }
    }
}
