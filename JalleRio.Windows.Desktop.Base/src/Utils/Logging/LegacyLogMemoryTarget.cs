/*
 * Shared MEF part giving the Legacy logger its in-memory queue target.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Interfaces.Logging;

namespace JalleRio.Windows.Desktop.Utils.Logging
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LegacyLogMemoryTarget : QueueMemoryTarget, ILegacyLogMemoryTarget
    {
    }
}
