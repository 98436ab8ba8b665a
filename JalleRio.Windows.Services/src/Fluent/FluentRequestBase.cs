/*
 * Builds one HTTP request step by step and then sends it through an injected client adapter,
 * turning the response into T. Each configuration call changes this instance and returns it, so
 * all settings must be made before the send. A subclass supplies the bare message through
 * CreateRequestMessage. SendRequestAsync then adds query, body and headers in SetupRequestMessage,
 * sends the message, checks the status, reads and converts the content, and runs the success
 * handler. Awaiting the builder and calling AsServiceRequestResult both go through
 * SendRequestAsync, so each await sends a new request from the same stored settings.
 */
namespace JalleRio.Windows.Services.Fluent {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Net.Http;
	using System.Net.Http.Headers;
	using System.Runtime.CompilerServices;
	using System.Threading;
	using System.Threading.Tasks;
	using Common.Interfaces;
	using Common.Logging.Interfaces;
	using Common.Logging.Models.LogFields;
	using Common.Services;
	using Common.Services.Models;
	using Common.Services.Models.ServiceRequestResults;
	using Common.Utils;
	using Newtonsoft.Json;
	using JalleRio.Windows.Services.Adapters;

	public abstract class FluentRequestBase<T> : IFluentRequest<T> {

		private readonly IFluentConverterRequestFactory converterRequestFactory;
		private readonly ISerializationHelper serializationHelper;
		private readonly ICsrfTokenProvider csrfTokenProvider;
		private readonly IPreferencesDataStorage preferencesDataStorage;
		private readonly IStructuredLogging structuredLogging;
		private readonly IHttpClientAdapter httpClient;

		/// <summary>
		/// Defaults to None, so the send cannot be cancelled unless WithCancellationToken replaces
		/// it.
		/// </summary>
		CancellationToken cancellationToken = CancellationToken.None;

		/// <summary>
		/// Codes that EnsureStatusCodeAcceptableAsync lets through in addition to 2xx; adding one
		/// twice has no effect, since only Contains is used.
		/// </summary>
		private readonly List<HttpStatusCode> acceptableStatusCodes;
		/// <summary>
		/// Form data, JSON pairs, query and headers are keyed by name, so a later call with the
		/// same key overwrites the earlier value.
		/// </summary>
		private readonly Dictionary<string, string> formDataToSend;
		private readonly Dictionary<string, object> jsonContentToSend;
		private readonly Dictionary<string, string> queryParameters;
		private readonly Dictionary<string, string> requestHeaders;
		private Cookie authSessionIdCookie;
		private Func<HttpResponseMessage, T, T> converter;
		private bool ensureSuccessStatusCode;
		private Func<Exception, T> errorHandler;
		private Func<T, Task> successHandler;
		/// <summary>
		/// Body set explicitly or by WithJsonContent(content); when present it takes precedence
		/// over form data and JSON pairs in SetupRequestContent.
		/// </summary>
		private HttpContent httpContent;
		private HttpStatusCode? lorvinoErrorCode;
		private Cookie lorvinoAuthCookie;
		/// <summary>
		/// Raw response text from the last string read, exposed as ContentAsString; reads for
		/// byte[] or HttpResponseMessage leave it unchanged.
		/// </summary>
		private string stringContentBeforeDeserialization;
		private MediaTypeHeaderValue contentType;
		private bool checkLorvinoErrorCodeOnNonSuccessStatusCode;

		#region Constructors


		public FluentRequestBase(IFluentConverterRequestFactory converterRequestFactory, ISerializationHelper serializationHelper, ICsrfTokenProvider csrfTokenProvider, IPreferencesDataStorage preferencesDataStorage, IStructuredLogging structuredLogging, IHttpClientAdapter httpClient) {
			this.converterRequestFactory = converterRequestFactory;
			this.serializationHelper = serializationHelper;
			this.csrfTokenProvider = csrfTokenProvider;
			this.preferencesDataStorage = preferencesDataStorage;
			this.structuredLogging = structuredLogging;
			this.httpClient = httpClient;
			// Status checking is on by default; only WithoutEnsuringSuccessStatusCode turns it
			// off.
			this.ensureSuccessStatusCode = true;
			this.queryParameters = new Dictionary<string, string>();
			this.formDataToSend = new Dictionary<string, string>();
			this.jsonContentToSend = new Dictionary<string, object>();
			this.acceptableStatusCodes = new List<HttpStatusCode>();
			this.requestHeaders = new Dictionary<string, string>();
		}


		#endregion


		/// <summary>
		/// Lets callers await the builder itself; every await starts a separate SendRequestAsync.
		/// </summary>
		public TaskAwaiter<T> GetAwaiter() {
			return this.SendRequestAsync().GetAwaiter();
		}

		/// <summary>
		/// Any failure except cancellation becomes an empty result with default Content;
		/// cancellation still propagates. If an error handler is set, SendRequestAsync has already
		/// turned the failure into a value, so this catch is not reached.
		/// </summary>
		public async Task<ServiceRequestResult<T>> AsServiceRequestResult() {
			try {
				var content = await this.SendRequestAsync()
					.ConfigureAwait(continueOnCapturedContext: false);
				return new ServiceRequestResult<T> {
					Content = content,
					ContentAsString = this.stringContentBeforeDeserialization
				};
			} catch (Exception exception) when (!exception.IsCanceledException()) {
				return new ServiceRequestResult<T>();
			}
		}

		public IFluentRequest<T> AcceptStatusCodeAsSuccess(HttpStatusCode statusCode) {
			this.acceptableStatusCodes.Add(statusCode);
			return this;
		}

		public IFluentRequest<T> InCaseOfErrorReturn(T value = default(T)) {
			// Calling this resets any earlier Lorvino error code check, since WithErrorHandling
			// always overwrites that flag.
			return this.WithErrorHandling(errorHandler: _ => value, checkLorvinoErrorCode: false);
		}

		public IFluentRequest<T> OnNonSuccessStatusCodeCheckLorvinoErrorCode() {
			this.checkLorvinoErrorCodeOnNonSuccessStatusCode = true;
			return this;
		}

		public IFluentRequest<T> WithCancellationToken(CancellationToken cancellationToken) {
			this.cancellationToken = cancellationToken;
			return this;
		}

		public IFluentRequest<T> WithContent(HttpContent content) {
			this.httpContent = content;
			return this;
		}

		public IFluentRequest<T> WithContentType(string contentType) {
			this.contentType = new MediaTypeHeaderValue(contentType);
			return this;
		}

		/// <summary>
		/// Adapts a one-argument converter by ignoring the response; only one converter is kept, so
		/// this replaces any earlier one.
		/// </summary>
		public IFluentRequest<T> WithConverter(Func<T, T> converter) {
			this.converter = (_, result) => converter(result);
			return this;
		}

		public IFluentRequest<T> WithConverter(Func<HttpResponseMessage, T, T> converter) {
			this.converter = converter;
			return this;
		}

		/// <summary>
		/// The factory wraps this request to produce a different result type; the converter field
		/// of this instance is left untouched.
		/// </summary>
		public IFluentConverterRequest<T, TResult> WithConverter<TResult>(Func<T, TResult> converter) {
			return this.converterRequestFactory.CreateConverterRequest(this, converter);
		}

		public IFluentConverterRequest<T, TResult> WithConverterTask<TResult>(Func<T, Task<TResult>> converter) {
			return this.converterRequestFactory.CreateConverterRequest(this, converter);
		}

		public IFluentRequest<T> WithDefaultSessionDataCookies() {
			this.AddSessionDataCookies(this.preferencesDataStorage.SessionData);

			return this;
		}

		/// <summary>
		/// Overwrites the Lorvino check flag even when checkLorvinoErrorCode is omitted, so call
		/// OnNonSuccessStatusCodeCheckLorvinoErrorCode after this, not before.
		/// </summary>
		public IFluentRequest<T> WithErrorHandling(Func<Exception, T> errorHandler, bool checkLorvinoErrorCode = false) {
			this.errorHandler = errorHandler;
			this.checkLorvinoErrorCodeOnNonSuccessStatusCode = checkLorvinoErrorCode;
			return this;
		}

		public IFluentRequest<T> WithSuccessHandling(Func<T, Task> successHandler) {
			this.successHandler = successHandler;
			return this;
		}

		public IFluentRequest<T> WithFormData(string key, string value) {
			this.formDataToSend[key] = value;
			return this;
		}

		public IFluentRequest<T> WithHeader(string name, string value) {
			this.requestHeaders[name] = value;
			return this;
		}

		public IFluentRequest<T> WithJsonContent<TValue>(string key, TValue value) {
			this.jsonContentToSend[key] = value;
			return this;
		}

		public IFluentRequest<T> WithJsonContent(Dictionary<string, object> jsonContent) {
			if (jsonContent == null) {
				throw new ArgumentNullException(nameof(jsonContent));
			}

			foreach (var pair in jsonContent) {
				this.WithJsonContent(pair.Key, pair.Value);
			}

			return this;
		}

		/// <summary>
		/// Serializes the whole object as the body with a JSON content type; because httpContent
		/// wins, any form data or JSON pairs are then ignored.
		/// </summary>
		public IFluentRequest<T> WithJsonContent<TContent>(TContent content) {
			this.httpContent = this.serializationHelper.Serialize(content).ToStringContent();
			this.httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
			return this;
		}

		public IFluentRequest<T> WithNonDefaultSessionDataCookies(SessionData sessionData) {
			this.AddSessionDataCookies(sessionData);
			return this;
		}

		public IFluentRequest<T> WithoutEnsuringSuccessStatusCode() {
			this.ensureSuccessStatusCode = false;
			return this;
		}

		/// <summary>
		/// Clears both session cookies; a later With…SessionDataCookies call can set them again.
		/// </summary>
		public IFluentRequest<T> WithoutSessionDataCookies() {
			this.authSessionIdCookie = null;
			this.lorvinoAuthCookie = null;
			return this;
		}

		public IFluentRequest<T> WithQuery(string key, string value) {
			this.queryParameters[key] = value;
			return this;
		}

		/// <summary>
		/// Strings are used as they are, and other values are stored as the serialization helper's
		/// text for them.
		/// </summary>
		public IFluentRequest<T> WithQuery<TValue>(string key, TValue value) {
			this.queryParameters[key] = value as string ?? this.serializationHelper.Serialize(value);

			return this;
		}

		/// <summary>
		/// Merges into the existing query, overwriting keys that are already present.
		/// </summary>
		public IFluentRequest<T> WithQuery(Dictionary<string, string> queryParameters) {
			if (queryParameters == null) {
				throw new ArgumentNullException(nameof(queryParameters));
			}

			foreach (var key in queryParameters.Keys) {
				this.queryParameters[key] = queryParameters[key];
			}

			return this;
		}

		/// <summary>
		/// The steps run in a fixed order: build, set up, send, check status, read, convert,
		/// success handler. With an error handler set, any exception from these steps, including
		/// status failures and cancellation, becomes the handler's return value. Without one, the
		/// exception is rethrown unchanged.
		/// </summary>
		public virtual async Task<T> SendRequestAsync() {
			T result;

			HttpResponseMessage responseMessage = null;
			var isEnsureSuccessStatusCodeException = false;
			try {
				using (var requestMessage = await this.CreateRequestMessage().ConfigureAwait(continueOnCapturedContext: false)) {
					if (requestMessage == null) {
						// A subclass that returns null is reported as an exception, so it takes
						// the same error-handler path as a failed send.
						throw new ArgumentNullException("Message");
					}

					var completionOption = this.SetupRequestMessage(requestMessage);

					responseMessage = await this.httpClient
						.SendAsync(requestMessage, completionOption, this.cancellationToken)
						.ConfigureAwait(continueOnCapturedContext: false);

					await this.EnsureStatusCodeAcceptableAsync(responseMessage)
						.ConfigureAwait(continueOnCapturedContext: false);

					var content = await this.ReadContentAsync(requestMessage, responseMessage)
						.ConfigureAwait(continueOnCapturedContext: false);

					// The converter gets the response and the read content; for T =
					// HttpResponseMessage both arguments refer to the same response.
					var convertedContent = this.converter != null ? this.converter(responseMessage, content) : content;
					result = convertedContent;

					// The success handler is skipped for null results, such as a body that
					// deserialized to null.
					if (this.successHandler != null && result != null) {
						await this.successHandler(result).ConfigureAwait(continueOnCapturedContext: false);
					}
				}
			} catch (Exception exception) {
				// Recorded so that the finally block disposes the response even when T is
				// HttpResponseMessage.
				isEnsureSuccessStatusCodeException = exception is EnsureSuccessStatusCodeException;
				if (this.errorHandler != null) {
					result = this.errorHandler(exception);
				} else {
					throw;
				}
			} finally {
				// The response is kept alive only when T is HttpResponseMessage and it is returned
				// to the caller, who then owns and must dispose it; after a status check failure it
				// is not returned, and is disposed even then.
				if (isEnsureSuccessStatusCodeException || typeof(T) != typeof(HttpResponseMessage)) {
					responseMessage?.Dispose();
				}
			}

			return result;
		}

		public virtual HttpCompletionOption SetupRequestMessage(HttpRequestMessage message) {
			// The null-conditional comparison skips the query step when the dictionary is empty.
			if (this.queryParameters?.Count > 0) {
				message.RequestUri = message.RequestUri.AppendQuery(this.queryParameters);
			}

			this.SetupRequestContent(message);
			this.SetupRequestHeader(message);

			// Only HTTP-GET requests can benefit from a short-circuit action here
			var completionOption = message.Method == HttpMethod.Get
				? HttpCompletionOption.ResponseHeadersRead
				: HttpCompletionOption.ResponseContentRead;

			return completionOption;
		}

		/// <summary>
		/// Precedence is explicit content, then form data, then JSON pairs. With none of them set,
		/// the message keeps whatever content CreateRequestMessage gave it. An explicit content
		/// type is applied to whichever body ends up on the message.
		/// </summary>
		public virtual void SetupRequestContent(HttpRequestMessage message) {
			if (this.httpContent != null) {
				message.Content = this.httpContent;
			} else if (this.formDataToSend.Count > 0) {
				message.Content = this.formDataToSend.ToFormUrlEncodedContent();
			} else if (this.jsonContentToSend.Count > 0) {
				message.Content = this.jsonContentToSend.ToJsonStringContent(this.serializationHelper);
			}

			if (this.contentType != null) {
				message.Content.Headers.ContentType = this.contentType;
			}
		}

		/// <summary>
		/// Custom headers are added first without validation, then the CSRF token header. The
		/// cookies are gathered in a container for RemoteUrls.BaseUri so that they produce a single
		/// Cookie header. The csrftoken cookie always carries the same token value as the header.
		/// </summary>
		public virtual void SetupRequestHeader(HttpRequestMessage message) {
			foreach (var pair in this.requestHeaders) {
				message.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
			}

			var csrfToken = this.csrfTokenProvider.CsrfToken;
			message.Headers.Add("X-CSRFToken", csrfToken);

			var cookieContainer = new CookieContainer();
			if (this.authSessionIdCookie != null) {
				cookieContainer.Add(RemoteUrls.BaseUri, this.authSessionIdCookie.WithoutDomain());
			}

			if (this.lorvinoAuthCookie != null) {
				cookieContainer.Add(RemoteUrls.BaseUri, this.lorvinoAuthCookie.WithoutDomain());
			}

			cookieContainer.Add(RemoteUrls.BaseUri, new Cookie("csrftoken", csrfToken));

			message.Headers.Add("Cookie", cookieContainer.GetCookieHeader(RemoteUrls.BaseUri));
		}

		/// <summary>
		/// Throws only when checking is on, the code is not in the accepted list and is not 2xx.
		/// For example, a 404 after AcceptStatusCodeAsSuccess(NotFound) passes on to content
		/// reading. With the Lorvino check on, the body is parsed as LorvinoErrorResult. Any
		/// failure while doing so is swallowed, so the exception still reports the status, with a
		/// null code.
		/// </summary>
		public virtual async Task EnsureStatusCodeAcceptableAsync(HttpResponseMessage response) {
			if (this.ensureSuccessStatusCode
				&& !this.acceptableStatusCodes.Contains(response.StatusCode)
				&& !response.IsSuccessStatusCode) {
				LorvinoErrorResult responseError = null;
				try {
					if (this.checkLorvinoErrorCodeOnNonSuccessStatusCode) {
						var responseString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

						responseError = this.serializationHelper.Deserialize<LorvinoErrorResult>(responseString);
					}
				} catch { }
				throw new EnsureSuccessStatusCodeException(response.StatusCode, responseError?.Code);
			}
		}

		/// <summary>
		/// The read depends on T. HttpResponseMessage is returned unread. For bool the text is
		/// stored and true is returned regardless of the body. For byte[] the bytes are returned
		/// and the stored text is left unchanged. For string the raw text is returned. For any
		/// other type the text is deserialized. An empty or whitespace body is logged, and so is a
		/// null deserialization result, which is still returned.
		/// </summary>
		public virtual async Task<T> ReadContentAsync(HttpRequestMessage requestMessage, HttpResponseMessage responseMessage) {
			if (typeof(T) == typeof(HttpResponseMessage)) {
				return (T)(object)responseMessage;
			}

			if (typeof(T) == typeof(bool)) {
				this.stringContentBeforeDeserialization = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
				return (T)(object)true;
			}

			if (typeof(T) == typeof(byte[])) {
				var content = await responseMessage.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				return (T)(object)content;
			}

			this.stringContentBeforeDeserialization = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
			if (String.IsNullOrWhiteSpace(this.stringContentBeforeDeserialization)) {
				this.LogResponseStringIsNullOrWhiteSpace(requestMessage);
			}

			if (typeof(T) == typeof(string)) {
				return (T)(object)this.stringContentBeforeDeserialization;
			}

			var deserializedResponse = this.serializationHelper.Deserialize<T>(this.stringContentBeforeDeserialization);

			if (deserializedResponse == null) {
				this.LogCannotParseResponse(requestMessage, this.stringContentBeforeDeserialization);
			}

			return deserializedResponse;
		}

		/// <summary>
		/// Logs the request URL together with the raw text that could not be parsed, for diagnosis.
		/// </summary>
		public void LogCannotParseResponse(HttpRequestMessage requestMessage, string responseString) {
			this.structuredLogging.Create(ActionLogFieldValues.Parse, ObjectLogFieldValues.Response, TriggerLogFieldValues.Machine)
				.AddField("url", requestMessage.RequestUri.ToString())
				.AddField("response_string", responseString)
				.Log();
		}


		#region Methods

		#region Abstract methods

		/// <summary>
		/// Subclasses build the method and URI; SendRequestAsync disposes the returned message
		/// after sending it, and turns a null result into an ArgumentNullException.
		/// </summary>
		public abstract Task<HttpRequestMessage> CreateRequestMessage();

		#endregion

		#region Private methods

		/// <summary>
		/// Each cookie is set only when its value is non-empty; a missing value leaves an earlier
		/// cookie in place rather than clearing it, and null sessionData changes nothing.
		/// </summary>
		private void AddSessionDataCookies(SessionData sessionData) {
			if (!String.IsNullOrEmpty(sessionData?.AuthSessionId)) {
				this.authSessionIdCookie = sessionData.ToAuthSessionIdCookie();
			}

			if (!String.IsNullOrEmpty(sessionData?.LorvinoAuth)) {
				this.lorvinoAuthCookie = sessionData.ToLorvinoAuthCookie();
			}
		}

		/// <summary>
		/// Logs only the URL, because the body is empty or whitespace.
		/// </summary>
		private void LogResponseStringIsNullOrWhiteSpace(HttpRequestMessage requestMessage) {
			this.structuredLogging.Create(ActionLogFieldValues.Receive, ObjectLogFieldValues.NullOrWhiteSpaceResponseString, TriggerLogFieldValues.Machine)
				.AddField("url", requestMessage.RequestUri.ToString())
				.Log();
		}


		#endregion

		#endregion
	}
}
