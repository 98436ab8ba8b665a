/*
 * Adds a descriptor's details to an existing log entry; InheritedExport makes MEF export every
 * implementing class.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    [InheritedExport]
    public interface ILorvinoLogInfoHelper
    {
        void AddLorvinoInfoToLogEntry(ILogEntry logEntry, LorvinoDescriptor lorvinoDescriptor);
    }
}
