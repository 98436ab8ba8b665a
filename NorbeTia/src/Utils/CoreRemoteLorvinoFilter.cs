/*
 * Accepts a remote Lorvino only when its Schema string equals "0", the one version here; the
 * invariant culture keeps that text locale-independent.
 */
using System.Globalization;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Services.Models;

namespace NorbeTia.Utils
{
    public class CoreRemoteLorvinoFilter : IRemoteLorvinoFilter
    {
        public string SupportedSchemaVersion => 0.ToString(CultureInfo.InvariantCulture);

        public bool IsLorvinoSupported(RemoteLorvinoInFolder remoteLorvino)
        {
            return remoteLorvino.Schema == SupportedSchemaVersion;
        }
    }
}
