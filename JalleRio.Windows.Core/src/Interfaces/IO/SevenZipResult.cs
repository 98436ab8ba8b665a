/*
 * Immutable outcome of an external process run, keyed on ExitCode, where only 0 counts as success.
 * Constructors cover a normal exit, an exit with captured error output, a thrown exception (code
 * -2), and a shared ProcessCannotBeStarted instance (code -1).
 */
using System;
using System.IO;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    public class SevenZipResult
    {
        private const int ProcessCannotBeStartedExitCode = -1;
        private const int ProcessTerminatedWithExceptionExitCode = -2;

        private SevenZipResult() : this(ProcessCannotBeStartedExitCode)
        {
        }

        /// <summary>
        /// Code -2 keeps IsSuccess false even when ex is null.
        /// </summary>
        public SevenZipResult(Exception ex) : this(ProcessTerminatedWithExceptionExitCode)
        {
            Exception = ex;
        }

        public SevenZipResult(int exitCode)
        {
            ExitCode = exitCode;
        }

        /// <summary>
        /// Reads the error stream only on failure. For example, (2, reader) reads it and (0,
        /// reader) skips it. Read errors are swallowed, which leaves SevenZipErrorMessages null.
        /// </summary>
        public SevenZipResult(int exitCode, StreamReader errorStream) : this(exitCode)
        {
            if (!IsSuccess && errorStream != null)
            {
                try
                {
                    SevenZipErrorMessages = errorStream.ReadToEnd();
                }
                catch { }
            }
        }

        public int ExitCode { get; }
        public string SevenZipErrorMessages { get; }
        public Exception Exception { get; }
        
        public bool IsSuccess => ExitCode == 0;


        public static readonly SevenZipResult ProcessCannotBeStarted = new SevenZipResult();
    }
}
