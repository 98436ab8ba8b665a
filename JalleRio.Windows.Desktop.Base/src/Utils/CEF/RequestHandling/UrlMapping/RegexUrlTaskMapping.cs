/*
 * Answers a CEF request with an asynchronous action when the request URL matches a regular
 * expression, ignoring case with culture-invariant rules. When responding, the values of the
 * pattern's capture groups are passed to the action together with the request.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xilium.CefGlue;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public class RegexUrlTaskMapping: UrlMappingBase
    {
        private readonly Regex regex;
        private readonly Func<CefRequest, string[], Task<CefRequestResponse>> action;

        public RegexUrlTaskMapping(string regexPattern, 
                        Func<CefRequest, string[], Task<CefRequestResponse>> action)
        {
            // The regex is built once here, so an invalid pattern throws when the mapping is
            // constructed, not when a request arrives.
            this.regex = new Regex(regexPattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            this.action = action;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            var url = request.Url;
            return regex.Match(url).Success;
        }

        public override async Task<CefRequestResponse> GetResponseAsync(CefRequest request, ICefRequestResponseFactory responseFactory)
        {
            // The match is repeated on the same URL, so it succeeds for any request that
            // IsProcessingRequest accepted.
            var match = this.regex.Match(request.Url);
            // Group 0 is the whole match and is skipped. For example, "/style/(\w+)/(\d+)" on
            // ".../style/abc/12" gives ["abc", "12"], and a pattern with no groups gives an empty
            // array. An optional group that did not take part contributes "".
            var groups = new string[match.Groups.Count - 1];

            if (match.Groups.Count > 1)
            {
                for(var i = 1; i < match.Groups.Count; i++)
                {
                    groups[i - 1] = match.Groups[i].Value;
                }
            }

            return await action(request, groups);
        }
    }
}
