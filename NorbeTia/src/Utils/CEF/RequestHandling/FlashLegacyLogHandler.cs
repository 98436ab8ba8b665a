/*
 * Routes legacy log messages from the Flash editor into the shared legacy log handling, tagging
 * them with the Flash editor source. The processing itself happens in the base class, which
 * receives the log processor and descriptor filter from the constructor.
 */
using NorbeTia.Interfaces;
using NorbeTia.Utils.Cef.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using LegacyLogHandler = NorbeTia.Utils.CEF.RequestHandling.Flash.LegacyLogHandler;


namespace NorbeTia.Utils.Cef.RequestHandling
{
    /**
     * Needed to handle Flash editor logic.
     */
    public class FlashLegacyLogHandler : LegacyLogHandler, JalleRio.Windows.Desktop.Utils.CEF.Interfaces.IFlashLegacyLogHandler
    {
        private readonly IFlashSpeedTestLogger flashSpeedTestLogger;

        public FlashLegacyLogHandler(IFlashSpeedTestLogger flashSpeedTestLogger,
            ILegacyLogProcessor legacyLogProcessor,
            ILorvinoDescriptorFilter lorvinoDescriptorFilter) : base(legacyLogProcessor, lorvinoDescriptorFilter)
        {
            this.flashSpeedTestLogger = flashSpeedTestLogger;
        }

        public string ProcessId { get; set; }

        /// <summary>
        /// Every entry this handler passes on is labelled as coming from the Flash editor.
        /// </summary>
        protected override LegacySourceFieldValues Source
        {
            get { return LegacySourceFieldValues.FlashEditor; }
        }

        /// <summary>
        /// Entries go straight to the base implementation unchanged.
        /// </summary>
        protected override void ProcessLegacyLogEntries(Oid lorvinoOid, LegacyLogMessageData[] logMessages)
        {
            base.ProcessLegacyLogEntries(lorvinoOid, logMessages);
        }
    }
}
