/*
 * Base contract for logging managers. It is disposable and observes both UserAccount and
 * CultureInfo updates, so it can be subscribed to account and culture streams. It holds user and
 * session ids, platform information and preferences storage.
 */
using System;
using System.Globalization;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Common.Logging.Interfaces
{
    public interface ILoggingManagerBase : IDisposable, IObserver<UserAccount>, IObserver<CultureInfo>
    {
        UserId UserId { get; set; }
        string SessionId { get; set; }

        PlatformInformation PlatformInformation { get; }

        IPreferencesDataStorage PreferencesDataStorage { get; }

        /// <summary>
        /// The logger, platform information, connection health checker and preferences storage are
        /// all supplied here rather than through a constructor.
        /// </summary>
        void Initialize(ILogger logger, PlatformInformation platformInformation,
            IConnectionHealthChecker connectionHealthChecker,
            IPreferencesDataStorage preferencesDataStorage);
    }
}
