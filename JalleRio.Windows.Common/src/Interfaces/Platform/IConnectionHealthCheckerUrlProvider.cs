/*
 * MEF-exported contract that supplies the URL the connection health checker probes.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Common.Interfaces.Platform
{
    [InheritedExport]
	public interface IConnectionHealthCheckerUrlProvider
	{
		string UrlToCheck { get; }
	}
}
