/*
 * Supplies the URL that the connection health checker probes.
 */
namespace JalleRio.Windows.Common.Interfaces
{
	public interface IConnectionHealthCheckerUrlProvider
	{
		string UrlToCheck { get; }
	}
}
