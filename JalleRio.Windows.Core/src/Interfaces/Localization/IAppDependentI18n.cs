/*
 * Supplies an I18n instance plus one I18nString; [InheritedExport] exports each implementing class
 * under this contract.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.Interfaces.Localization
{
    [InheritedExport]
    public interface IAppDependentI18n
    {
        I18n I18n { get; }
        I18nString SyncedPrezisFilterName { get; }
    }
}
