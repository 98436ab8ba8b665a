/*
 * Thrown when a request exceeds its allowed number of automatic redirects.
 */
using System;

namespace JalleRio.Windows.Services.Adapters
{
	public class ReachedMaxRedirectionException : Exception
	{
		public ReachedMaxRedirectionException() { }
	}
}
