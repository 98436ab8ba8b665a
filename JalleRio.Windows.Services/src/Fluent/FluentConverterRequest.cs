/*
 * Turns the response of a wrapped request into a result, using either a plain or an asynchronous
 * converter, whichever the constructor was given. Awaiting the base request and converting its
 * response happen in one try block, so an exception from either step reaches the inherited error
 * handler.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace JalleRio.Windows.Services.Fluent
{
    public class FluentConverterRequest<TResponse, TResult>
        : FluentConverterRequestBase<TResponse, TResult>
    {
        private readonly Func<TResponse, TResult> converter;
        private readonly Func<TResponse, Task<TResult>> converterTask;

        public FluentConverterRequest(IFluentRequest<TResponse> baseRequest,
            Func<TResponse, TResult> converter)
            : base(baseRequest)
        {
            this.converter = converter;
        }

        public FluentConverterRequest(IFluentRequest<TResponse> baseRequest,
            Func<TResponse, Task<TResult>> converterTask)
            : base(baseRequest)
        {
            this.converterTask = converterTask;
        }

        protected override async Task<TResult> SendRequest()
        {
            try
            {
                var response = await baseRequest;

                // A set asynchronous converter takes precedence; otherwise the plain converter
                // runs on the awaited response.
                return converterTask != null
                    ? await converterTask(response).ConfigureAwait(false)
                    : converter(response);
            }
            catch (Exception exception)
            {
                if (errorHandler != null)
                    return errorHandler(exception);
                throw;
            }
        }
    }
}
