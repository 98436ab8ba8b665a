/*
 * Records home screen user actions and background operations as structured log entries. Each
 * public method turns its arguments into an action, object and trigger value. Most methods that
 * take a descriptor go through LogInfoWithLorvinoInfo. That method builds an entry keyed by the
 * descriptor's Lid and Oid and appends any extra fields. It then has lorvinoLogInfoHelper add the
 * descriptor fields and logs the entry at Info. The background delete and preview download methods
 * have no descriptor. They attach status and error fields instead and pass the entry to
 * LogBasedOnStatusValue along with the status.
 */
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Utils;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public class HomeScreenLoggingHelper : IHomeScreenLoggingHelper
    {
        private readonly ILogObjectFactory logObjectFactory;
        private readonly ILoggingManager loggingManager;
        private readonly ILorvinoLogInfoHelper lorvinoLogInfoHelper;

        public HomeScreenLoggingHelper(ILogObjectFactory logObjectFactory, ILoggingManager loggingManager, ILorvinoLogInfoHelper lorvinoLogInfoHelper)
        {
            this.logObjectFactory = logObjectFactory;
            this.loggingManager = loggingManager;
            this.lorvinoLogInfoHelper = lorvinoLogInfoHelper;
        }

        public void LogNewLorvinoClicked(TriggerLogFieldValues trigger)
        {
            // The method receives only a trigger, so the entry carries no Lid, Oid or descriptor
            // fields.
            var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Clicked, ObjectLogFieldValues.Lorvino, trigger);
            loggingManager.Info(logEntry);
        }

        public void LogDeleteDialogActivity(LorvinoDescriptor lorvinoDescriptor, bool isDeleteConfirmed, bool isClosedUsingTheKeyboard)
        {
            // For example, confirming with a keypress gives Confirmed with Keypress, and
            // cancelling with a button gives Cancelled with ButtonClicked.
            var action = isDeleteConfirmed ? ActionLogFieldValues.Confirmed : ActionLogFieldValues.Cancelled;
            var trigger = isClosedUsingTheKeyboard ? TriggerLogFieldValues.Keypress : TriggerLogFieldValues.ButtonClicked;

            LogInfoWithLorvinoInfo(action, ObjectLogFieldValues.DeleteDialog, trigger, lorvinoDescriptor);
        }

        public void LogLorvinoRenameBackgroundProcess(LorvinoDescriptor lorvinoDescriptor, StatusLogFieldValues status)
        {
            // The status goes in as a plain "status" field rather than through AddStatus, so this
            // entry is logged at Info whatever the status is.
            LogInfoWithLorvinoInfo(ActionLogFieldValues.Rename, ObjectLogFieldValues.Lorvino, TriggerLogFieldValues.Load, lorvinoDescriptor,
                logObjectFactory.CreateLogField("status", status));
        }

        public void LogUserOpensLorvinoCardMenu(LorvinoDescriptor lorvinoDescriptor, bool asContextMenu)
        {
            // Opening by right-click records Rightclick; any other opening records Clicked.
            LogInfoWithLorvinoInfo(ActionLogFieldValues.Opened, ObjectLogFieldValues.ContextMenu,
                asContextMenu ? TriggerLogFieldValues.Rightclick : TriggerLogFieldValues.Clicked, lorvinoDescriptor);
        }

        public void LogUserClicksOnContextMenu(LorvinoFeatureName featureName, LorvinoDescriptor lorvinoDescriptor)
        {
            // This builds the same descriptor-based entry as LogInfoWithLorvinoInfo, but by hand,
            // because the object value depends on the feature rather than being fixed.
            var entry = CreateLogEntryForContextMenuActionByFeature(featureName, lorvinoDescriptor.Lid, lorvinoDescriptor.Oid);
            lorvinoLogInfoHelper.AddLorvinoInfoToLogEntry(entry, lorvinoDescriptor);
            loggingManager.Info(entry);
        }

        public void LogUserSavesChangedTitle(LorvinoDescriptor lorvinoDescriptor, bool isEnterPressed)
        {
            // Pressing Enter records Keypress; any other save is recorded as Lostfocus.
            var trigger = isEnterPressed ? TriggerLogFieldValues.Keypress : TriggerLogFieldValues.Lostfocus;
            LogInfoWithLorvinoInfo(ActionLogFieldValues.Save, ObjectLogFieldValues.Title, trigger, lorvinoDescriptor);
        }

        public void LogUserCancelsTheTitleChange(LorvinoDescriptor lorvinoDescriptor)
        {
            // A cancelled title change is always recorded with the Keypress trigger.
            LogInfoWithLorvinoInfo(ActionLogFieldValues.Cancelled, ObjectLogFieldValues.Title, TriggerLogFieldValues.Keypress, lorvinoDescriptor);
        }

        public void LogUserOpensALorvinoForEditUi(LorvinoDescriptor lorvinoDescriptor, LorvinoOpeningMode lorvinoOpeningMode, bool isOnboardingLorvino)
        {
            // Onboarding opens add an "is_onboarding" field holding true.ToString(), which is
            // "True". Other opens omit the field rather than writing false.
            if (isOnboardingLorvino)
            {
                LogInfoWithLorvinoInfo(ActionLogFieldValues.Read, ObjectLogFieldValues.Lorvino, TriggerLogFieldValues.Push,
                                     lorvinoDescriptor,
                                     logObjectFactory.CreateLogField("opening_mode", lorvinoOpeningMode.Description()),
                                     logObjectFactory.CreateLogField("is_onboarding", true.ToString()));
            }
            else
            {
                LogInfoWithLorvinoInfo(ActionLogFieldValues.Read, ObjectLogFieldValues.Lorvino, TriggerLogFieldValues.Push,
                                     lorvinoDescriptor,
                                     logObjectFactory.CreateLogField("opening_mode", lorvinoOpeningMode.Description()));
            }
        }

        public void LogLorvinoDeleteBackgroundProcess(StatusLogFieldValues statusValue, bool isLorvinoCardViewModelNull)
        {
            var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Delete, ObjectLogFieldValues.Lorvino, TriggerLogFieldValues.Load);

            var errorValue = ErrorLogFieldValues.Nothing;
            // The error value stays Nothing unless the status is Failed; a fail then means either a
            // missing card view model or an expired auth that was retried.
            if (statusValue == StatusLogFieldValues.Failed)
            {
                errorValue = isLorvinoCardViewModelNull ? ErrorLogFieldValues.NoLorvinoCardViewModel : ErrorLogFieldValues.AuthExpiredAndRetried;
            }

            // Status is added before the error info, and no custom error message is passed (null).
            logEntry.AddStatus(statusValue, logObjectFactory);
            logEntry.AddErrorInfoBasedOnStatus(statusValue, errorValue, null, logObjectFactory);
            loggingManager.LogBasedOnStatusValue(statusValue, logEntry);
        }

        public void LogDownloadLorvinoPreviews(StatusLogFieldValues statusValue, string customErrorMessage = null)
        {
            var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Download, ObjectLogFieldValues.LorvinoPreview,
                                                           TriggerLogFieldValues.Load);
			// Any failed preview download is reported with the Unknown error value plus the
			// optional caller message; every other status reports Nothing.
			var errorValue = (statusValue == StatusLogFieldValues.Failed) ? ErrorLogFieldValues.Unknown : ErrorLogFieldValues.Nothing;

            logEntry.AddStatus(statusValue, logObjectFactory);
            logEntry.AddErrorInfoBasedOnStatus(statusValue, errorValue, customErrorMessage, logObjectFactory);
            loggingManager.LogBasedOnStatusValue(statusValue, logEntry);
        }

        public void LogRefreshLorvinoListClicked()
        {
            var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Click, ObjectLogFieldValues.Refresh, TriggerLogFieldValues.Clicked);
            loggingManager.Info(logEntry);
        }

        public void LogHelpClicked()
        {
            var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.HelpClicked, ObjectLogFieldValues.Help, TriggerLogFieldValues.Clicked);
            loggingManager.Info(logEntry);
        }

        public void LogLogoutClicked()
        {
            var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.LogoutClicked, ObjectLogFieldValues.Logout, TriggerLogFieldValues.Clicked);
            loggingManager.Info(logEntry);
        }
        #region private methods
        private ILogEntry CreateLogEntryForContextMenuActionByFeature(LorvinoFeatureName featureName, Lid lid, Oid oid)
        {
            // The object value is read from the LogObjectAttribute on the feature enum member, not
            // from a fixed ObjectLogFieldValues.
            var logObjectAttribute = featureName.GetAttribute<LogObjectAttribute>();
            return logObjectFactory.CreateLogEntry(ActionLogFieldValues.Selected,
                                                       logObjectAttribute.Value,
                                                       TriggerLogFieldValues.Clicked,
                                                       lid,
                                                       oid);
        }
        /// <summary>
        /// Steps run in this order: create the entry, append the extra fields, append the
        /// descriptor fields, then log. As a result, the extra fields come before the descriptor
        /// fields in the entry.
        /// </summary>
        private void LogInfoWithLorvinoInfo(ActionLogFieldValues actionValue, ObjectLogFieldValues objectValue,
                                                 TriggerLogFieldValues triggerValue, LorvinoDescriptor lorvinoDescriptor,
                                                 params ILogField[] additionalFields)
        {
            var entry = logObjectFactory.CreateLogEntry(actionValue, objectValue, triggerValue, lorvinoDescriptor.Lid, lorvinoDescriptor.Oid);
            // When no extras are passed, params supplies an empty array, not null.
            entry.AddFields(additionalFields);
            lorvinoLogInfoHelper.AddLorvinoInfoToLogEntry(entry, lorvinoDescriptor);
            loggingManager.Info(entry);
        }
        #endregion
    }
}
