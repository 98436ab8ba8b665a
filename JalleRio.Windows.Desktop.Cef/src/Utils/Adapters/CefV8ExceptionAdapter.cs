/*
 * Read-only view of a CEF V8 exception through the project's interface. Every property reads
 * straight through to the wrapped exception on each access, with no copying.
 */
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Utils.Adapters
{
    public class CefV8ExceptionAdapter : ICefV8Exception
    {
        /// <summary>
        /// CefV8ContextAdapter passes in whatever TryEval returned, even after a successful
        /// evaluation. If this is null, every property read throws NullReferenceException.
        /// </summary>
        private readonly CefV8Exception exception;

        public CefV8ExceptionAdapter(CefV8Exception exception)
        {
            this.exception = exception;
        }

        public string Message
        {
            get { return this.exception.Message; }
        }

        public string SourceLine
        {
            get { return this.exception.SourceLine; }
        }

        public string ScriptResourceName
        {
            get { return this.exception.ScriptResourceName; }
        }

        public int LineNumber
        {
            get { return this.exception.LineNumber; }
        }

        public int StartPosition
        {
            get { return this.exception.StartPosition; }
        }

        public int EndPosition
        {
            get { return this.exception.EndPosition; }
        }

        public int StartColumn
        {
            get { return this.exception.StartColumn; }
        }

        public int EndColumn
        {
            get { return this.exception.EndColumn; }
        }
    }
}
