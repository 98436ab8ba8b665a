/*
 * Builds the filter list with a "new" entry and a separator ahead of the predefined filters, and
 * positions newly inserted folders by counting those fixed entries.
 */
using System.Linq;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.ViewModels.Filter;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;

namespace NorbeTia.ViewModels
{
    public class CoreLorvinoFilterListViewModel : LorvinoFilterListViewModel
    {
        public CoreLorvinoFilterListViewModel(IFolderStore folderStore, IAppDependentI18n appDependentI18n, ILocalizationManager localizationManager, IStructuredLogging structuredLogging, IDialogDisplayer dialogDisplayer, IConnectionHealthChecker connectionHealthChecker, IUserAuthenticator userAuthenticator, ISchedulerHelper schedulerHelper)
            : base(folderStore, appDependentI18n, localizationManager, structuredLogging, dialogDisplayer, connectionHealthChecker, userAuthenticator, schedulerHelper)
        {
        }

        public override ILorvinoFilterViewModel[] BaseFilters
        {
            // Rebuilt on every read with fresh instances, so two reads never return the same
            // objects; code that compares against these entries cannot rely on reference identity.
            get { return new ILorvinoFilterViewModel[] { new LorvinoFilterViewModelNew(), new LorvinoFilterViewModelSeparator() }.Concat(PredefinedFilters).ToArray(); }
        }

        protected override void InsertFolder(LorvinoFilterViewModelFolder folder)
        {
            // With two fixed entries plus three predefined filters, BaseFilters.Length is 5. A
            // list of 8 items gets the folder at index 3, and a list of 5 or fewer items gets it
            // at index 0.
            Insert(Count > BaseFilters.Length ? Count - BaseFilters.Length : 0, folder);
        }
    }
}
