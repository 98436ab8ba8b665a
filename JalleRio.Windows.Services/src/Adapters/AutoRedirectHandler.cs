/*
 * Follows HTTP redirects itself, as a handler in front of an inner handler. Each response is
 * checked for a redirect status, its Location is resolved and its scheme checked, and the same
 * request object is rewritten and resent until a non-redirect or a rejected redirect comes back.
 * One counter per SendAsync call caps the number of redirects. Before each followed redirect, a
 * response to a request under the auth optional or required API paths stores the renewed session
 * and replaces the auth cookies on the outgoing request; a logged-out session ends the chain with
 * AuthSessionExpiredException. Cookies and Authorization are dropped when the redirect leaves the
 * origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Services.Adapters
{
	public class AutoRedirectHandler : DelegatingHandler
	{
		/// <summary>
		/// Number of redirects followed per SendAsync call: with 3, the fourth redirect throws
		/// ReachedMaxRedirectionException, and with 0 the first one does.
		/// </summary>
		private readonly int maxAutomaticRedirections;
		private readonly IPreferencesDataStorage preferencesDataStorage;
		private readonly IRequestHeaderCookieParser requestHeaderCookieParser;

		public AutoRedirectHandler(
			HttpMessageHandler innerHandler,
			int maxAutomaticRedirections,
			IPreferencesDataStorage preferencesDataStorage,
			IRequestHeaderCookieParser requestHeaderCookieParser)
		{
			this.preferencesDataStorage = preferencesDataStorage;
			this.maxAutomaticRedirections = maxAutomaticRedirections;
			this.requestHeaderCookieParser = requestHeaderCookieParser;
			this.InnerHandler = innerHandler;
		}

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			HttpResponseMessage response = null;
			uint redirectionCount = 0;

			while (true)
			{
				response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);

				// Determine if the request should be redirected by checking the redirect status
				var redirectStatus = GetRedirectStatus(request, response);
				var needToRedirect = redirectStatus.Item1;
				// Convert method from Post to Get in case post resulted redirect
				var postInCaseOfRedirection = redirectStatus.Item2;

				if (needToRedirect)
				{
					// Determine if the location should be redirected
					var redirectLocation = GetLocation(request, response);
					var location = redirectLocation.Item1;
					bool redirectIsValid = redirectLocation.Item2;

					if (redirectIsValid)
					{
						if (++redirectionCount > this.maxAutomaticRedirections)
						{
							throw new ReachedMaxRedirectionException();
						}

						// Runs before Dispose because it reads the response's session data and its
						// request message; it may throw and end the loop before any redirect is
						// sent.
						RefreshAuthCookieInCaseOfRedirectionToAuthOptionalOrRequiredEndpoint(response);

						// Discard the response's content before redirecting
						response.Dispose();

						// Credentials are only passed on to the origin they were issued for
						if (!IsSameOrigin(request.RequestUri, location))
						{
							request.Headers.Authorization = null;
							request.Headers.Remove("Cookie");
						}

						// Redirect the request
						request.RequestUri = location;

						// A POST answered with 300, 301, 302 or 303 is resent as GET without a
						// body, while 307 keeps the method and the body.
						if (postInCaseOfRedirection)
						{
							request.Method = HttpMethod.Get;
							request.Content = null;
						}

						// Retry
						continue;
					}
				}

				// Return the response as-is (e.g. in case of code 200 or in case of an invalid redirection)
				break;
			}

			// Reached on a non-redirect status or on a redirect whose scheme change is rejected;
			// for example, https to http returns the 3xx response itself.
			return response;
		}

		//Determine the location
		public (Uri, bool) GetLocation(HttpRequestMessage request, HttpResponseMessage response)
		{
			// A missing Location throws RedirectLocationArgumentException; for status 300 the
			// caller only gets here when a Location exists.
			var location = response.Headers.Location;
			if (location == null)
			{
				throw new RedirectLocationArgumentException();
			}

			if (location.IsAbsoluteUri == false)
			{
				// Relative targets resolve against the current URI; for example, path /a/b with
				// Location c gives /a/c on the same host.
				location = new Uri(request.RequestUri, location);
			}

			// Allows http to http or https, and https to https only; a downgrade or any other
			// scheme is reported as invalid rather than thrown.
			var redirectIsValid = request.RequestUri.Scheme == "http" && (location.Scheme == "http" || location.Scheme == "https")
									|| request.RequestUri.Scheme == "https" && location.Scheme == "https";

			return (location, redirectIsValid);
		}

		private static bool IsSameOrigin(Uri current, Uri target)
		{
			// Compares scheme, host and port, ignoring case, so a change of port alone counts as a
			// different origin.
			return Uri.Compare(current, target, UriComponents.SchemeAndServer, UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase) == 0;
		}

		// Determine if the request should be redirected
		public (bool, bool) GetRedirectStatus(HttpRequestMessage request, HttpResponseMessage response)
		{
			// Status codes not listed leave both flags false, so SendAsync returns the response as
			// is.
			var needToRedirect = false;
			var postInCaseOfRedirection = false;

			switch (response.StatusCode)
			{
				case HttpStatusCode.TemporaryRedirect:              //307
					needToRedirect = true;
					break;
				case HttpStatusCode.Moved:                          //301
				case HttpStatusCode.Redirect:                       //302
				case HttpStatusCode.RedirectMethod:                 //303
					needToRedirect = true;
					postInCaseOfRedirection = request.Method == HttpMethod.Post;
					break;
				case HttpStatusCode.Ambiguous:                      //300
					needToRedirect = response.Headers.Location != null;
					postInCaseOfRedirection = request.Method == HttpMethod.Post;
					break;
			}

			return (needToRedirect, postInCaseOfRedirection);
		}

		public virtual void RefreshAuthCookieInCaseOfRedirectionToAuthOptionalOrRequiredEndpoint(HttpResponseMessage response)
		{
			// Checked before SendAsync rewrites the request URI, so this matches the URL that
			// produced the redirect, not its target.
			var redirectedRequestMessage = response.RequestMessage;
			var redirectedUrl = redirectedRequestMessage.RequestUri.ToString();
			if (redirectedUrl.StartsWith("https://lorvino.com/api/v2/auth/optional/") || redirectedUrl.StartsWith("https://lorvino.com/api/v2/auth/required/"))
			{
				RefreshAuthCookieInCaseAuthSessionIsRenewedForRedirectedRequest(response, redirectedRequestMessage);
			}
		}

		public virtual void RefreshAuthCookieInCaseAuthSessionIsRenewedForRedirectedRequest(HttpResponseMessage response, HttpRequestMessage request)
		{
			var newSessionData = response.GetSessionData();
			// Login statuses other than these two leave the request's cookies untouched.
			switch (newSessionData.IsLoggedIn())
			{
				case SessionLoggedInStatus.LoggedIn:
					RefreshAuthCookieAndReplaceForRedirectedRequest(request, newSessionData);
					break;
				case SessionLoggedInStatus.LoggedOut:
					throw new AuthSessionExpiredException();
			}
		}

		public virtual void RefreshAuthCookieAndReplaceForRedirectedRequest(HttpRequestMessage request, SessionData newSessionData)
		{
			// The renewed session is persisted before the cookies are rebuilt.
			this.preferencesDataStorage.SessionData = newSessionData;

			//Create new cookie container
			var cookieContainer = new CookieContainer();

			// Get request cookies and add them to the new cookie container
			var redirectedCookies = request.Headers.GetValues("Cookie");
			// GetValues throws when the request carries no Cookie header, so this path expects one
			// to be present.
			foreach (var cookieHeaderValue in redirectedCookies)
			{
				var cookiesList = requestHeaderCookieParser.Parse(cookieHeaderValue);
				foreach (var cookie in cookiesList)
				{
					cookieContainer.Add(RemoteUrls.BaseUri, cookie);
				}
			}

			//Create the new auth token and session cookies and add it to the new cookie container
			var lorvino_auth = newSessionData.ToLorvinoAuthCookie();
			var lorvino_session = newSessionData.ToAuthSessionIdCookie();

			// Old auth and session cookies are filtered out by name and the ones built from the
			// new session data are appended, so the renewed values replace the old ones.
			var augmentedCookies = cookieContainer.GetCookies(RemoteUrls.BaseUri)
												  .Cast<Cookie>()
												  .Where(p => p.Name != PreferencesStorageKeys.LorvinoAuth.Description() && p.Name != PreferencesStorageKeys.AuthSessionId.Description())
												  .Union(new[] { lorvino_auth, lorvino_session });

			// The final set goes into a fresh container under the base URI to produce one combined
			// Cookie header.
			var newCookieContainer = new CookieContainer();

			foreach (Cookie newCookie in augmentedCookies)
			{
				newCookieContainer.Add(RemoteUrls.BaseUri, newCookie.WithoutDomain());
			}

			//Remove cookie header from the request
			request.Headers.Remove("Cookie");

			//Add cookies with the new session Id
			request.Headers.TryAddWithoutValidation("Cookie", newCookieContainer.GetCookieHeader(RemoteUrls.BaseUri));
		}
	}
}
