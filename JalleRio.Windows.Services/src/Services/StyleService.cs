/*
 * Downloads a localized style list and a single style's CSS as strings through the injected
 * IHttpClient. Both calls send the culture's two-letter language code in lowercase. The CSS
 * download adds a converter that turns a non-CSS body into null, the same value requested as the
 * error result.
 */
using JalleRio.Windows.Common.Services.Interfaces;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services
{
	public class StyleService: IStyleService
	{
		private readonly IHttpClient httpClient;

		public StyleService(IHttpClient httpClient)
		{
			this.httpClient = httpClient;
		}

		public async Task<string> DownloadStyleListJson(CultureInfo currentCulture, CancellationToken cancellationToken)
		{
			return await httpClient
					.GetAsync<string>("https://app.example/api/styles/v2/")
					.WithQuery("lang", currentCulture.TwoLetterISOLanguageName.ToLower())
					.WithCancellationToken(cancellationToken)
					.InCaseOfErrorReturn(null);
		}

		public async Task<string> DownloadStyleCss(CultureInfo currentCulture, int id, CancellationToken cancellationToken)
		{
			string result = await httpClient
									.GetAsync<string>("https://app.example/api/style/v2/")
									.WithQuery("id", id.ToString())
									.WithQuery("lang", currentCulture.TwoLetterISOLanguageName.ToLower())
									.WithCancellationToken(cancellationToken)
									.WithConverter(ValidateResponseStringForCssFormat)
									.InCaseOfErrorReturn(null);

			return result;
		}

		public string ValidateResponseStringForCssFormat(string responseString)
		{
			if (!SeemsToBeCss(responseString))
			{
				return null;
			}

			return responseString;
		}

		/// <summary>
		/// Only checks that both braces appear somewhere, in any order and any count: "}x{" passes,
		/// while "a{" fails and becomes null.
		/// </summary>
		private bool SeemsToBeCss(string cssContent)
		{
			// Conditions:
			// - null or empty content means general problem - let the caller handle it
			// - else contains brackets in pair
			return string.IsNullOrEmpty(cssContent) || (cssContent.Contains("{") && cssContent.Contains("}"));
		}
	}
}
