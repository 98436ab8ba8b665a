using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Common.Interfaces.Platform
{
    /// <summary>
    /// Decides whether a remote lorvino can be opened by this client.
    /// </summary>
    [InheritedExport]
    public interface IRemoteLorvinoFilter
    {
        /// <summary>
        /// The schema version this client accepts; IsLorvinoSupported checks against it.
        /// </summary>
        string SupportedSchemaVersion { get; }

        bool IsLorvinoSupported(RemoteLorvinoInFolder remoteLorvino);
    }
}
