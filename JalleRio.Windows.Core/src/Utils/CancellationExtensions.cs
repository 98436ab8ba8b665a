/*
 * Swallows cancellation exceptions inside a flattened AggregateException; Handle rethrows any
 * others in a new AggregateException.
 */
using System;
namespace JalleRio.Windows.Core.Utils
{
    public static class CancellationExtensions
    {
        public static void HandleAllOperationCanceledExceptions(this AggregateException ex)
        {
            ex.Flatten().Handle(p => p is OperationCanceledException);
        }
    }
}
