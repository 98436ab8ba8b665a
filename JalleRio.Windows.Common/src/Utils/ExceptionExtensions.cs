/*
 * Tells whether an exception is an OperationCanceledException, including subclasses such as
 * TaskCanceledException; null gives false.
 */
using System;

namespace JalleRio.Windows.Common.Utils
{
    public static class ExceptionExtensions
    {
        public static bool IsCanceledException(this Exception exception)
        {
            return exception is OperationCanceledException;
        }
    }
}
