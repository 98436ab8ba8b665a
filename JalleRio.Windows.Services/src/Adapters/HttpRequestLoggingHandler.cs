/*
 * Logs each request passing through to the inner handler as structured entries keyed by its URL
 * without query parameters. A start entry comes first, then a success entry with the status code,
 * a cancelled entry, or a failed entry with exception details. Requests to the two logging
 * endpoints are skipped for start, success and cancelled entries, but not for failures.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Services.Models;

namespace JalleRio.Windows.Services.Adapters
{
	public class HttpRequestLoggingHandler : DelegatingHandler
	{
		private readonly IStructuredLogging structuredLogging;
		/// <summary>
		/// Matched case-insensitively against the URL without its query, so only exact paths,
		/// including the trailing slash, are skipped.
		/// </summary>
		private readonly HashSet<string> ignoredUrls;

		public HttpRequestLoggingHandler(HttpMessageHandler innerHandler, IStructuredLogging structuredLogging)
		{
			this.structuredLogging = structuredLogging;
			this.InnerHandler = innerHandler;

			var hashSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			hashSet.Add("https://log.lorvino.com/log/json");
			hashSet.Add("https://lorvino.com/api/token/log/json/");
			ignoredUrls = hashSet;
		}

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			var url = request.GetUrlWithoutQueryParameters();

			try
			{
				LogIfNotIgnoredUrl(url, StatusLogFieldValues.Started);
				// A token that is already cancelled is logged as started and then as cancelled,
				// with nothing sent.
				cancellationToken.ThrowIfCancellationRequested();

				var result = await base.SendAsync(request, cancellationToken);
				if (result == null)
				{
					// Thrown inside the try, so a null response is logged as failed by the general
					// catch before it propagates.
					throw new HttpResponseMessageNullException();
				}

				LogIfNotIgnoredUrl(url, StatusLogFieldValues.Successful, (int) result.StatusCode);
				return result;
			}
			catch (OperationCanceledException)
			{
				// Includes TaskCanceledException, which derives from OperationCanceledException,
				// so those are logged as cancelled rather than failed.
				LogIfNotIgnoredUrl(url, StatusLogFieldValues.Cancelled);
				throw;
			}
			catch (Exception exception)
			{
				// The WebException status is taken from the inner exception, or null otherwise.
				var webException = exception.InnerException as WebException;

				CreateHttpRequestLogEntry(url)
					.WithExceptionInformationIfNotNull(exception)
					.WithConditionalField("web_exception_status", webException?.Status)
					.LogWithStatus(StatusLogFieldValues.Failed);

				throw;
			}
		}

		private void LogIfNotIgnoredUrl(string url, StatusLogFieldValues status, int? statusCode = null)
		{
			if (ignoredUrls.Contains(url))
			{
				return;
			}

			var logEntry = CreateHttpRequestLogEntry(url);
			if (statusCode.HasValue)
			{
				logEntry = logEntry.AddField("httpstatuscode", statusCode.Value);
			}

			logEntry.LogWithStatus(status);
		}

		private IStructuredLogEntry CreateHttpRequestLogEntry(string url)
		{
			return this.structuredLogging
				.CreateLogEntry(ActionLogFieldValues.Send, ObjectLogFieldValues.HttpRequest, TriggerLogFieldValues.User)
				.AddField("url", url);
		}
	}
}
