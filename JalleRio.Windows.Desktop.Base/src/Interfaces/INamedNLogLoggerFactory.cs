/*
 * MEF-exported factory that builds an INamedNLogLogger from a QueueMemoryTarget, a name, a folder
 * name, a message layout and a base log file path.
 */
using System.ComponentModel.Composition;

using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils.Logging;

namespace JalleRio.Windows.Desktop.Interfaces
{
    [InheritedExport]
    public interface INamedNLogLoggerFactory
    {
        INamedNLogLogger CreateNamedLogger(QueueMemoryTarget memoryTarget, string name, string folderName, string messageLayout, string logFilePathBase);
    }
}
