/*
 * Shared values for outgoing service requests.
 */
namespace JalleRio.Windows.Common.Services
{
	public static class ServiceRequestConstants
	{
		public const string DefaultUserAgent = "Lorvino/1.0 CFNetwork";
		public const string AuthorizationHeaderName = "authorization";
	}
}
