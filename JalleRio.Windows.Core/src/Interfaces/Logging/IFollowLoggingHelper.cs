/*
 * Through InheritedExport, any class that implements these logging methods becomes a MEF export
 * under this interface.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    /// <summary>
    /// Logging for presenting and joining sessions.
    /// </summary>
    [InheritedExport]
    public interface IFollowLoggingHelper
    {
        void LogPresent(LorvinoDescriptor lorvinoDescriptor, bool isEditor, bool isShare);

        void LogJoin(LorvinoDescriptor lorvinoDescriptor, bool isJoin);

        /// <summary>
        /// Unlike the other two methods, this one takes only an Oid rather than a full descriptor.
        /// </summary>
        void LogSimpleJoin(Oid oid);
    }
}
