/*
 * Answers whether a named Lorvino feature is permitted for a given descriptor.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface IPermissionHandler
    {
        bool HasPermission(LorvinoFeatureName featureName, LorvinoDescriptor lorvinoDescriptor);
    }
}
