/*
 * Thrown when a redirected request's renewed session reports logged out.
 */
using System;

namespace JalleRio.Windows.Services.Adapters
{
	public class AuthSessionExpiredException : Exception
	{
		public AuthSessionExpiredException() { }
	}
}
