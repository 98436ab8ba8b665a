/*
 * Reports the privacy feature as unavailable: IsAvailable is always false and both privacy-setting
 * methods throw NotSupportedException. The structured logger is only handed on to the logging base
 * class.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Common.Logging.Interfaces;

namespace NorbeTia.Utils.Lorvino
{
    public class CoreLorvinoPrivacyFunctionality : LoggingFunctionalityBase, ILorvinoPrivacyFunctionality
    {
        public CoreLorvinoPrivacyFunctionality(IStructuredLogging structuredLogging) : base(structuredLogging)
        {
        }

        /// <summary>
        /// Always false; this implementation offers no privacy setting.
        /// </summary>
        public bool IsAvailable => false;

        /// <summary>
        /// Throws on every call and never returns a task, so the exception surfaces at the call
        /// rather than when awaiting.
        /// </summary>
        public Task PrivacySettingAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            throw new NotSupportedException();
        }

        public void PrivacySettingInEditor(LorvinoDescriptor lorvinoDescriptor)
        {
            throw new NotSupportedException();
        }
    }
}
