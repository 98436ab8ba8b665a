/*
 * Describes a chainable, awaitable HTTP request producing a value of type T. Builder methods cover
 * query values, headers, form data, JSON or raw content, session cookies, accepted status codes,
 * cancellation, error and success handling, and conversion. Each returns IFluentRequest<T> except
 * the generic WithConverter and WithConverterTask, which switch to an IFluentConverterRequest with
 * a new result type. The chain ends either by awaiting the request for T or by calling
 * AsServiceRequestResult for a wrapped result.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.Services.Fluent
{
    public interface IFluentRequest<T>
    {
        /// <summary>
        /// Having GetAwaiter lets callers write await directly on the configured request.
        /// </summary>
        TaskAwaiter<T> GetAwaiter();

        Task<ServiceRequestResult<T>> AsServiceRequestResult();

        IFluentRequest<T> AcceptStatusCodeAsSuccess(HttpStatusCode statusCode);

        IFluentRequest<T> InCaseOfErrorReturn(T value);

        IFluentRequest<T> OnNonSuccessStatusCodeCheckLorvinoErrorCode();

        IFluentRequest<T> WithCancellationToken(CancellationToken cancellationToken);

        IFluentRequest<T> WithContent(HttpContent content);

        IFluentRequest<T> WithContentType(string contentType);

        IFluentRequest<T> WithConverter(Func<T, T> converter);

        /// <summary>
        /// This overload's converter also receives the HttpResponseMessage alongside the T value.
        /// </summary>
        IFluentRequest<T> WithConverter(Func<HttpResponseMessage, T, T> converter);

        IFluentConverterRequest<T, TResult> WithConverter<TResult>(Func<T, TResult> converter);

        IFluentConverterRequest<T, TResult> WithConverterTask<TResult>(Func<T, Task<TResult>> converter);

        IFluentRequest<T> WithDefaultSessionDataCookies();

        IFluentRequest<T> WithErrorHandling(
            Func<Exception, T> errorHandler, bool checkLorvinoErrorCode = false);

        IFluentRequest<T> WithSuccessHandling(Func<T, Task> successHandler);

        IFluentRequest<T> WithFormData(string key, string value);

        IFluentRequest<T> WithHeader(string name, string value);

        IFluentRequest<T> WithJsonContent<TValue>(string key, TValue value);

        IFluentRequest<T> WithJsonContent(Dictionary<string, object> content);

        IFluentRequest<T> WithJsonContent<TContent>(TContent content);

        IFluentRequest<T> WithNonDefaultSessionDataCookies(SessionData sessionData);

        IFluentRequest<T> WithoutEnsuringSuccessStatusCode();

        IFluentRequest<T> WithoutSessionDataCookies();

        IFluentRequest<T> WithQuery(string key, string value);

        IFluentRequest<T> WithQuery<TValue>(string key, TValue value);

        IFluentRequest<T> WithQuery(Dictionary<string, string> queryParameters);
    }
}
