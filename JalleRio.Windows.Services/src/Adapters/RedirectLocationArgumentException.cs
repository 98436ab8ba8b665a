/*
 * Thrown when a redirect response carries no Location header to follow.
 */
using System;

namespace JalleRio.Windows.Services.Adapters
{
	public class RedirectLocationArgumentException : Exception
	{
		public RedirectLocationArgumentException() { }
	}
}
