/*
 * Stub for link sharing: the constructor only passes the structured logger to the logging base,
 * and every member except IsAvailable throws NotSupportedException, ShowDetails included.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Common.Logging.Interfaces;

namespace NorbeTia.Utils.Lorvino
{
    /// <summary>
    /// IsAvailable reports true, yet the share operations throw NotSupportedException.
    /// </summary>
    public class CoreShareViaLinkFunctionality : LoggingFunctionalityBase, ILorvinoShareViaLinkFunctionality
    {
        public CoreShareViaLinkFunctionality(IStructuredLogging structuredLogging) : base(structuredLogging)
        {
        }

        /// <summary>
        /// A caller that checks only this flag will still reach the throwing members.
        /// </summary>
        public bool IsAvailable => true;

        /// <summary>
        /// The method is not async, so the exception is thrown at call time rather than stored in
        /// the returned Task.
        /// </summary>
        public Task ShareViaLinkAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            throw new NotSupportedException();
        }

        public void ShareViaLinkInEditor(LorvinoDescriptor lorvinoDescriptor)
        {
            throw new NotSupportedException();
        }

        public void ShowDetails(LorvinoDescriptor descriptor)
        {
            throw new NotSupportedException();
        }
    }
}
