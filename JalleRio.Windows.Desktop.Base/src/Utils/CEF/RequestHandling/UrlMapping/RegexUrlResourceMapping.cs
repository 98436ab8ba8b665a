/*
 * Serves a resource through the response factory for browser requests whose URL matches a regular
 * expression. The resource path is a format string filled with the captured groups. The regex is
 * matched again when the response is built, so both calls see the same groups.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;

    using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
    using JalleRio.Windows.Desktop.Utils.CEF.Models;

    using Xilium.CefGlue;

    public class RegexUrlResourceMapping : UrlMappingBase
    {
        private readonly string baseResourcePath;

        private readonly ResourceType resourceType;

        private readonly CefRequestResponseDetails responseDetails;

        /// <summary>
        /// Compiled for faster repeated matching, since each request is matched twice.
        /// </summary>
        private readonly Regex compiledRegex;

        public RegexUrlResourceMapping(
            string regexPattern,
            string baseResourcePath,
            ResourceType resourceType,
            CefRequestResponseDetails responseDetails = null)
        {
            this.baseResourcePath = baseResourcePath;
            this.resourceType = resourceType;
            // A null details argument becomes default details: status OK, ContinueWithCallback
            // true and no MIME type.
            this.responseDetails = responseDetails ?? new CefRequestResponseDetails();
            this.compiledRegex = new Regex(regexPattern, RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase);
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            var url = request.Url;

            var urlMatch = this.compiledRegex.Match(url);

            return urlMatch.Success;
        }

        public override Task<CefRequestResponse> GetResponseAsync(CefRequest request, ICefRequestResponseFactory responseFactory)
        {
            var url = request.Url;

            var urlMatch = this.compiledRegex.Match(url);

            string filePath;

            if (urlMatch.Groups.Count > 1)
            {
                var groups = urlMatch.Groups.Cast<Group>().Skip(1).Select(x => x.Value).ToArray();
                filePath = string.Format(this.baseResourcePath, groups);
            }
            else
            {
                filePath = this.baseResourcePath;
            }

            // Every response from this mapping shares the details and resource type given at
            // construction.
            return Task.FromResult(
                responseFactory.CreateResponseFromResource(this.responseDetails, this.resourceType, filePath));
        }
    }
}
