/*
 * Contract for logging user actions and background outcomes on the home screen. These cover
 * new-item clicks, card and context menus, renaming, deleting, opening for edit, preview
 * downloads, list refresh, help and logout. Most methods take the descriptor involved, and the
 * background-process calls take a status value.
 */
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    public interface IHomeScreenLoggingHelper
    {
        void LogNewLorvinoClicked(TriggerLogFieldValues trigger);

        void LogDeleteDialogActivity(LorvinoDescriptor lorvinoDescriptor, bool isDeleteConfirmed,
            bool isClosedUsingTheKeyboard);

        void LogLorvinoRenameBackgroundProcess(LorvinoDescriptor lorvinoDescriptor, StatusLogFieldValues status);

        void LogUserOpensLorvinoCardMenu(LorvinoDescriptor lorvinoDescriptor, bool asContextMenu);

        void LogUserClicksOnContextMenu(LorvinoFeatureName featureName, LorvinoDescriptor lorvinoDescriptor);

        void LogUserSavesChangedTitle(LorvinoDescriptor lorvinoDescriptor, bool isEnterPressed);

        void LogUserCancelsTheTitleChange(LorvinoDescriptor lorvinoDescriptor);

        void LogUserOpensALorvinoForEditUi(
            LorvinoDescriptor lorvinoDescriptor,
            Models.Enums.LorvinoOpeningMode lorvinoOpeningMode,
            bool isOnboardingLorvino);

        /// <summary>
        /// Takes a status and a flag for a null card view model, not a descriptor, so it can be
        /// logged without one.
        /// </summary>
        void LogLorvinoDeleteBackgroundProcess(StatusLogFieldValues statusValue, bool isLorvinoCardViewModelNull);

        /// <summary>
        /// customErrorMessage defaults to null, so callers can leave it out when there is no
        /// message.
        /// </summary>
        void LogDownloadLorvinoPreviews(StatusLogFieldValues statusValue, string customErrorMessage = null);

        void LogRefreshLorvinoListClicked();

        void LogHelpClicked();

        void LogLogoutClicked();
    }
}
