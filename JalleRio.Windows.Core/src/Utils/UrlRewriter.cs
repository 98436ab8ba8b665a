using System;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Utils.Lorvino;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// Maps media storage addresses to the content network that mirrors them: a file in a bucket
    /// on the storage host (either address form) or on the static host is served by the CDN host
    /// under the same path; any other address is left as it is.
    /// </summary>
    public class UrlRewriter : IUrlRewriter
    {
        public string RewriteToCloudFrontUrl(string url)
        {
            if (!Uri.TryCreate(UniformS3Url(url), UriKind.Absolute, out var uri))
            {
                return url;
            }

            // The path-style storage address holds the bucket as its first segment.
            if (uri.Host == MediaManager.S3Host && uri.Segments.Length > 2)
            {
                var pathInBucket = uri.AbsolutePath.Substring(uri.Segments[0].Length + uri.Segments[1].Length);
                return "https://" + MediaManager.CloudFrontHost + "/" + pathInBucket + uri.Query;
            }

            return uri.Host == MediaManager.StaticLorvinoHost
                ? "https://" + MediaManager.CloudFrontHost + uri.PathAndQuery
                : url;
        }

        /// <summary>
        /// The virtual-host form "bucket.s3.amazonaws.com/key" becomes the path form
        /// "s3.amazonaws.com/bucket/key".
        /// </summary>
        public string UniformS3Url(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || !uri.Host.EndsWith("." + MediaManager.S3Host))
            {
                return url;
            }

            var bucket = uri.Host.Substring(0, uri.Host.Length - MediaManager.S3Host.Length - 1);
            return uri.Scheme + "://" + MediaManager.S3Host + "/" + bucket + uri.PathAndQuery;
        }
    }
}
