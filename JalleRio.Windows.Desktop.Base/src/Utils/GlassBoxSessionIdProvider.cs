/*
 * Keeps a session id that is restored from the session file during Initialize. The id is cleared
 * on logout or authentication failure. It is renewed lazily when activity arrives with no id set,
 * or when FunnelBox activity comes more than thirty minutes after the previous one. Initialize
 * must run before ProcessActivity, because it supplies the file manager that every write uses.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Desktop.Models;
using JalleRio.Windows.Logging;
using JalleRio.Windows.Logging.Interfaces;

namespace JalleRio.Windows.Desktop.Utils
{
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class GlassBoxSessionIdProvider : IGlassBoxSessionIdProvider
	{
		/// <summary>
		/// In milliseconds
		/// </summary>
		private const long sessionInactivityTimeMs = 1800000; // 30 minutes

		private static readonly Guid unsetSessionId = Guid.Empty;

		private Guid sessionId;
		private long latestCriticalEventTimeStamp;

		private IFileManager fileManager;
		private IUserAuthenticator userAuthenticator;

		public void Initialize(IFileManager fileManager, IUserAuthenticator userAuthenticator)
		{
			this.fileManager = fileManager;
			this.userAuthenticator = userAuthenticator;

			sessionId = ReadSavedSessionId();

			userAuthenticator.AuthenticationResultCachedStream
				.Where(x => x.AuthenticationEvent == AuthenticationEvent.UserLoggedOut ||
				            x.AuthenticationEvent == AuthenticationEvent.AuthenticationFailed)
				.Subscribe(_ => { SetSessionId(unsetSessionId); });
		}

		private void RenewSessionId()
		{
			SetSessionId(Guid.NewGuid());
		}

		private void SetSessionId(Guid newSessionId)
		{
			sessionId = newSessionId;
			// The file write is not awaited, so the in-memory id changes at once. Cleared ids are
			// written too, so a restart reads the session back as unset.
			fileManager.WriteTextFileAsync(FileConstants.SessionIdFilePath, SessionId).Forget();
		}

		public string SessionId => sessionId.ToString();

		public void ProcessActivity(CoreType coreType, long timeStamp)
		{
			// Both this check and the critical-event check can renew within one call, which writes
			// the file twice.
			if (sessionId == unsetSessionId)
			{
				RenewSessionId();
			}

			if (coreType == CoreType.FunnelBox)
			{
				ProcessCriticalEvent(timeStamp);
			}
		}

		private void ProcessCriticalEvent(long timeStamp)
		{
			// The first critical event compares against zero. For example, with a previous time of
			// 1,000,000 ms, a new time of 2,900,000 gives a gap of 1,900,000 and a new id, while
			// 2,800,000 gives exactly 1,800,000 and keeps the id.
			if (timeStamp - latestCriticalEventTimeStamp > sessionInactivityTimeMs)
			{
				RenewSessionId();
			}

			latestCriticalEventTimeStamp = timeStamp;
		}

		/// <summary>
		/// A missing file or unparsable text yields the unset id, so the next activity creates a
		/// fresh session.
		/// </summary>
		private Guid ReadSavedSessionId()
		{
			if (fileManager.FileExists(FileConstants.SessionIdFilePath) && Guid.TryParse(fileManager.ReadTextFile(FileConstants.SessionIdFilePath), out var result))
			{
				return result;
			}

			return unsetSessionId;
		}
	}
}
