/*
 * Supplies the address used for connectivity checks; subclasses can override UrlToCheck to return
 * another one.
 */
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Desktop.Utils.Offline
{
	public class ConnectionHealthCheckerUrlProvider : IConnectionHealthCheckerUrlProvider
	{
		public const string DefaultUrlToCheck = "https://assets.example/healthcheck/v1";

		public virtual string UrlToCheck { get { return DefaultUrlToCheck; } }
	}
}
