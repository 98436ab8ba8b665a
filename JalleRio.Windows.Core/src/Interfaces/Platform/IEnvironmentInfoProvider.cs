/*
 * Provides the OS version, app version, language and session id, plus a Windows 10 Creators check;
 * a new session id can be generated on demand.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface IEnvironmentInfoProvider
    {
        void Initialize();
        void GenerateNewSessionId();
        string OsVersion { get; }
        string AppVersion { get; }
        string Language { get; }
        string SessionId { get; }

        bool IsWindows10CreatorsOrHigher { get; }
    }
}
