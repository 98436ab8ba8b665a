/*
 * Contract for logging folder actions in the filter list: starting, finishing or cancelling a
 * rename, plus deleting and creating folders. A finished rename also records its trigger and the
 * new name.
 */
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.ViewModels.Filter;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    public interface ILorvinoFilterListLoggingHelper
    {
        void LogStartRenamingFolder(LorvinoFilterViewModelFolder folder);

        void LogRenameFolder(TriggerLogFieldValues trigger, LorvinoFilterViewModelFolder folder, string newName);

        void LogUserCancelsRenamingFolder(LorvinoFilterViewModelFolder folder);

        void LogDeleteFolder(LorvinoFilterViewModelFolder folder);

        void LogCreateFolder();
    }
}
