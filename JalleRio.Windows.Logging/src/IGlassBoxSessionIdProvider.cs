/*
 * Contract for the source of the session id: it is initialized with file and authentication
 * services, fed activity as a core type and time stamp, and exposes the current SessionId;
 * InheritedExport makes every implementer an MEF export.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Logging.Interfaces;
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Logging
{
    [InheritedExport]
    public interface IGlassBoxSessionIdProvider
    {
        void ProcessActivity(CoreType coreType, long timeStamp);
        void Initialize(IFileManager fileManager, IUserAuthenticator userAuthenticator);

        string SessionId { get; }
    }
}
