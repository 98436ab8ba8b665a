/*
 * MEF-exported contract that rewrites URLs, either to a CloudFront form or to a uniform S3 form.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Common.Interfaces
{
    [InheritedExport]
	public interface IUrlRewriter
	{
		string RewriteToCloudFrontUrl(string url);
		string UniformS3Url(string url);
	}
}
