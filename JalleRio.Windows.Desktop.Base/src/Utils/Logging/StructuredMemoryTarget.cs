/*
 * Shared MEF part giving NLogLogger's Structured channel its in-memory queue target.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Interfaces.Logging;

namespace JalleRio.Windows.Desktop.Utils.Logging
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class StructuredMemoryTarget : QueueMemoryTarget, IStructuredMemoryTarget
    {
        public StructuredMemoryTarget()
        {
        }
    }
}
