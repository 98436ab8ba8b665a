/*
 * Sets the registry sub-key path used by the inherited registry storage to "Core".
 */
using JetBrains.Annotations;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Desktop;

namespace NorbeTia.Utils
{
    public class CoreRegistryStorage : RegistryStorage
    {
        /// <summary>
        /// The UsedImplicitly mark tells analysis tools that this constructor is invoked
        /// indirectly, not by direct calls.
        /// </summary>
        [UsedImplicitly]
        public CoreRegistryStorage(IDiagnosticsLoggingHelper diagnosticsLoggingHelper)
        {
        }

        public override string AppNameRegistryKeySubPath { get { return "Core"; } }
    }
}
