/*
 * Exposes the ApplicationGeneralSettings object as a read-only property to MEF consumers.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Models.Platform;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface IApplicationSettingsManager
    {
        ApplicationGeneralSettings ApplicationGeneralSettings { get; }
    }
}
