using System;
using System.Linq;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Models;

namespace NorbeTia.Utils
{
    /// <summary>
    /// Checks a link pasted to join a presentation. A follow link has the form the share service
    /// hands out: "{host}/{presentation id}/present/?...&amp;follow=...", the id being the
    /// presentation followed.
    /// </summary>
    public class UrlValidator : IUrlValidator
    {
        public bool IsLorvinoUrl(string url)
        {
            return Uri.TryCreate(url?.Trim(), UriKind.Absolute, out var uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                   && uri.Segments.Length > 1;
        }

        public FollowUrlValidationResult IsFollowUrl(string url)
        {
            if (!IsLorvinoUrl(url))
            {
                return FollowUrlValidationResult.InvalidResult;
            }

            var uri = new Uri(url.Trim());
            var segments = uri.Segments.Select(segment => segment.TrimEnd('/')).ToArray();
            var isFollowLink = segments.Length > 2 && segments[2] == "present"
                               && uri.Query.TrimStart('?').Split('&').Any(parameter => parameter.StartsWith("follow="));

            return isFollowLink ? new FollowUrlValidationResult(Oid.Create(segments[1])) : FollowUrlValidationResult.InvalidResult;
        }
    }
}
