/*
 * Base for fluent requests that post-process another request's response. Its configuration methods
 * store state and return the same instance for chaining, and awaiting the object runs the derived
 * SendRequest. Error handling is opt-in: until WithErrorHandling or InCaseOfErrorReturn is called,
 * errorHandler stays null and exceptions propagate to the caller.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace JalleRio.Windows.Services.Fluent
{
    public abstract class FluentConverterRequestBase<TResponse, TResult> : IFluentConverterRequest<TResponse, TResult>
    {
        protected readonly IFluentRequest<TResponse> baseRequest;
        protected Func<Exception, TResult> errorHandler;
        private bool checkLorvinoErrorCode;

        protected abstract Task<TResult> SendRequest();

        public FluentConverterRequestBase(IFluentRequest<TResponse> baseRequest)
        {
            this.baseRequest = baseRequest;
        }

        public TaskAwaiter<TResult> GetAwaiter()
        {
            // Every await calls SendRequest anew, so configuration has to be done before awaiting.
            return SendRequest().GetAwaiter();
        }

        public IFluentConverterRequest<TResponse, TResult> InCaseOfErrorReturn(TResult value)
        {
            // Ignores the exception and returns the fixed value, for example null.
            return WithErrorHandling(_ => value);
        }

        public IFluentConverterRequest<TResponse, TResult> WithErrorHandling(Func<Exception, TResult> errorHandler, bool checkLorvinoErrorCode = false)
        {
            this.errorHandler = errorHandler;
            this.checkLorvinoErrorCode = checkLorvinoErrorCode;
            // Also switches the underlying request to check the Lorvino error code on non-success
            // status codes, whatever value the flag has.
            baseRequest.OnNonSuccessStatusCodeCheckLorvinoErrorCode();
            return this;
        }
    }
}
