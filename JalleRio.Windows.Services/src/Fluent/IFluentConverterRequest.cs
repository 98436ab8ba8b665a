/*
 * Describes an awaitable request that turns a TResponse into a TResult; setup methods return the
 * same interface, so options chain before the await.
 */
using System;
using System.Runtime.CompilerServices;

namespace JalleRio.Windows.Services.Fluent
{
    public interface IFluentConverterRequest<TResponse, TResult>
    {
        TaskAwaiter<TResult> GetAwaiter();

        IFluentConverterRequest<TResponse, TResult> InCaseOfErrorReturn(TResult value);

        IFluentConverterRequest<TResponse, TResult> WithErrorHandling(
            Func<Exception, TResult> errorHandler, bool checkLorvinoErrorCode = false);
    }
}
