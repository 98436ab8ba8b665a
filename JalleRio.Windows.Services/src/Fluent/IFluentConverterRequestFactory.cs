/*
 * Wraps an existing fluent request with a conversion function to produce a converter request; one
 * overload takes a synchronous converter, the other a task-returning one.
 */
using System;
using System.Threading.Tasks;

namespace JalleRio.Windows.Services.Fluent
{
    public interface IFluentConverterRequestFactory
    {
        IFluentConverterRequest<TResponse, TResult> CreateConverterRequest<TResponse, TResult>(
            IFluentRequest<TResponse> baseRequest, Func<TResponse, TResult> converter);

        IFluentConverterRequest<TResponse, TResult> CreateConverterRequest<TResponse, TResult>(
            IFluentRequest<TResponse> baseRequest, Func<TResponse, Task<TResult>> converter);
    }
}
