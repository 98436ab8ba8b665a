/*
 * Fakes Google sign-in by reading the access token text from a fixed file in the temp folder. When
 * that file does not exist, the token is null.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Services.Interfaces.Pitch;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.FakeServices
{
	public class FakeGoogleSsoService : IGoogleSsoService
	{
		public static readonly string GoogleAuthTokenFilePath = Path.Combine(Path.GetTempPath(), "googleSso_9D0DE0A2-C46C-451C-B718-387BF6704040");

		public const string ValidAssociatedToken = "valid_associated";
		public const string ValidAssociatedWithoutDesktopUserToken = "valid_associated_no_desktop";
		public const string ValidNotAssociatedToken = "valid_not_associated";
		public const string ValidNotLorvinoUserToken = "valid_not_lorvino_user";
		public const string InvalidToken = "invalid";

		public async Task<string> GetAccessTokenAsync(CancellationToken cancellationToken)
		{
			// Yielding first makes the result arrive asynchronously even though the file read is
			// synchronous. The cancellation token is never checked.
			await Task.Yield();
			if (File.Exists(GoogleAuthTokenFilePath))
			{
				return File.ReadAllText(GoogleAuthTokenFilePath);
			}
			return null;
		}
	}
}
