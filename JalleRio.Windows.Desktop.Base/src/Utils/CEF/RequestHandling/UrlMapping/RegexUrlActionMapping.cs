/*
 * Handles browser requests whose URL matches a regular expression by passing the request and the
 * captured groups to a supplied function that builds the response. Matching ignores case and
 * culture. The URL is matched once in IsProcessingRequest and again in GetResponseAsync.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    using System;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;

    using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
    using JalleRio.Windows.Desktop.Utils.CEF.Models;

    using Xilium.CefGlue;

    public class RegexUrlActionMapping : UrlMappingBase
    {
        private readonly Regex regex;

        private readonly Func<CefRequest, string[], CefRequestResponse> action;

        public RegexUrlActionMapping(string regexPattern, Func<CefRequest, string[], CefRequestResponse> action)
        {
            this.regex = new Regex(regexPattern, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
            this.action = action;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            var url = request.Url;

            var urlMatch = this.regex.Match(url);

            return urlMatch.Success;
        }

        public override Task<CefRequestResponse> GetResponseAsync(
            CefRequest request,
            ICefRequestResponseFactory responseFactory)
        {
            var url = request.Url;

            var urlMatch = this.regex.Match(url);

            // Group 0 is the whole match, so it is skipped. For the pattern "item/(\d+)/(\w+)" and
            // the URL ".../item/7/edit", the action gets {"7","edit"}; with no capture groups it
            // gets an empty array.
            var groups = new string[urlMatch.Groups.Count - 1];
            if (urlMatch.Groups.Count > 1)
            {
                for (int i = 1; i < urlMatch.Groups.Count; i++)
                {
                    groups[i - 1] = urlMatch.Groups[i].Value;
                }
            }

            // The action runs synchronously and its result is wrapped in a completed task, so an
            // exception from the action is thrown here rather than stored in the task.
            return Task.FromResult(this.action(request, groups));
        }
    }
}
