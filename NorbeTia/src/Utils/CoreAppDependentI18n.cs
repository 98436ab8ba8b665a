using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;

namespace NorbeTia.Utils
{
    /// <summary>
    /// The program's strings beside the shared ones: its filter of synced presentations is named
    /// as its synced presentations.
    /// </summary>
    public class CoreAppDependentI18n : IAppDependentI18n
    {
        public CoreAppDependentI18n(I18n i18n)
        {
            I18n = i18n;
        }

        public I18n I18n { get; }

        public I18nString SyncedPrezisFilterName => I18n.SyncedPrezis;
    }
}
