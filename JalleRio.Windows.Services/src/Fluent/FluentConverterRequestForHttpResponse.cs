/*
 * Awaits a wrapped request that yields an HttpResponseMessage and turns the response into a
 * TResult with either a synchronous or an asynchronous converter, disposing the response
 * afterwards. When the inherited error handler is set, failures are handed to it instead of being
 * thrown.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace JalleRio.Windows.Services.Fluent
{
    /// <summary>
    /// Adds the response converter functionality to the <seealso cref="FluentConverterRequestBase{TSource,TResult}"/>
    /// base class, and only works on <seealso cref="HttpResponseMessage"/> as a result objects.
    /// </summary>
    public class FluentConverterRequestForHttpResponse<TResult> : FluentConverterRequestBase<HttpResponseMessage, TResult>
    {
        /// <summary>
        /// Each constructor sets exactly one of these two delegates and leaves the other null.
        /// </summary>
        private readonly Func<HttpResponseMessage, TResult> converter;
        private readonly Func<HttpResponseMessage, Task<TResult>> converterTask;

        public FluentConverterRequestForHttpResponse(IFluentRequest<HttpResponseMessage> baseRequest, Func<HttpResponseMessage, TResult> converter) : base(baseRequest)
        {
            this.converter = converter;
        }

        public FluentConverterRequestForHttpResponse(IFluentRequest<HttpResponseMessage> baseRequest, Func<HttpResponseMessage, Task<TResult>> converterTask) : base(baseRequest)
        {
            this.converterTask = converterTask;
        }

        protected override async Task<TResult> SendRequest()
        {
            try
            {
                // The response is disposed when this block ends, so a converter must read what it
                // needs before returning; on the async path, disposal waits for the awaited
                // converter to finish.
                using (HttpResponseMessage response = await baseRequest)
                {
                    // A non-null async converter takes precedence; otherwise the synchronous one
                    // is called.
                    if (converterTask != null)
                    {
                        return await converterTask(response).ConfigureAwait(false);
                    }

                    return converter(response);
                }
            }
            catch (Exception exc) when (errorHandler != null)
            {
                // Because of the when filter, a null error handler lets the exception reach the
                // awaiter unchanged.
                return errorHandler(exc);
            }
        }
    }
}
