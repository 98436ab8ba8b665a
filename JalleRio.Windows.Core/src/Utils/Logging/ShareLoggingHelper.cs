using System.Linq;
using System.Net.Http;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Logging.Utils;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Logging;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Logging;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public class ShareLoggingHelper : IShareLoggingHelper
    {
        private readonly ILogObjectFactory logObjectFactory;
        private readonly ILoggingManager loggingManager;
        private readonly ILorvinoLogInfoHelper lorvinoLogInfoHelper;

        public ShareLoggingHelper(ILogObjectFactory logObjectFactory, ILoggingManager loggingManager,
            ILorvinoLogInfoHelper lorvinoLogInfoHelper)
        {
            this.logObjectFactory = logObjectFactory;
            this.loggingManager = loggingManager;
            this.lorvinoLogInfoHelper = lorvinoLogInfoHelper;
        }

        public void LogLorvinoLinkCopied(LorvinoDescriptor lorvinoDescriptor)
        {
            // No success flag is passed, so overload resolution picks the overload whose status
            // defaults to null. The entry gets no status field and is written with Info.
            LogWithLorvinoInfo(lorvinoDescriptor,
                ActionLogFieldValues.Copied,
                ObjectLogFieldValues.LorvinoLink,
                TriggerLogFieldValues.Menu);
        }

        public void LogCopyLorvinoLinkButtonClicked(LorvinoDescriptor lorvinoDescriptor)
        {
            // Takes the same path as a copied link: no status field, written with Info.
            LogWithLorvinoInfo(lorvinoDescriptor,
                ActionLogFieldValues.CopyButtonClicked,
                ObjectLogFieldValues.CopyLinkButton,
                TriggerLogFieldValues.FormField
            );
        }

        public void LogChangePrivacyLevel(LorvinoDescriptor lorvinoDescriptor, OnlinePrivacyLevels newPrivacy, bool isSucceeded)
        {
            // This is the only caller field. The flag-taking overload appends the status field
            // after it.
            var privacyLevelLogField = logObjectFactory.CreateLogField("online_privacy_level", newPrivacy);

            LogWithLorvinoInfo(lorvinoDescriptor,
                ActionLogFieldValues.Updated,
                ObjectLogFieldValues.LorvinoPrivacyLevel,
                TriggerLogFieldValues.None,
                isSucceeded,
                privacyLevelLogField
            );
        }

        public void LogChangeCopyright(LorvinoDescriptor lorvinoDescriptor, bool newCopyright, bool isSucceeded)
        {
            // The bool maps to the shared Checked/Unchecked values (true becomes Checked). That
            // matches the field LogShareDialogLoad writes under the same name.
            var checkboxState = newCopyright ? CheckedLogFieldValues.Checked : CheckedLogFieldValues.Unchecked;
            var copyrightOnCheckedState = logObjectFactory.CreateLogField("reusable_checkbox_state", checkboxState);

            LogWithLorvinoInfo(lorvinoDescriptor,
                ActionLogFieldValues.CheckedChanged,
                ObjectLogFieldValues.CopyrightCheckBox,
                TriggerLogFieldValues.Checkbox,
                isSucceeded,
                copyrightOnCheckedState
            );
        }

        public void LogAddCollaborator(LorvinoDescriptor lorvinoDescriptor, string email, bool canEdit, bool isContact,
            bool? isLorvinoUser, UserId contactId, bool isSucceeded)
        {
            // canEdit true logs Editor and false logs Viewer; no other value can come out of this
            // line.
            var statusValue = canEdit ? LorvinoPermissionChangeStatusValue.Editor : LorvinoPermissionChangeStatusValue.Viewer;
            var permissionLogField = logObjectFactory.CreateLogField("lorvino_permission_change_status", statusValue);

            var logFields = GetCollaboratorInfoLogFields(email, isContact, isLorvinoUser, contactId);
            // The permission field goes after the four collaborator fields, giving five fields
            // before the status field is appended.
            logFields.Add(permissionLogField);

            LogWithLorvinoInfo(lorvinoDescriptor,
                ActionLogFieldValues.None,
                ObjectLogFieldValues.Permission,
                TriggerLogFieldValues.FormField,
                isSucceeded,
                logFields.ToArray());
        }

        /// <summary>
        /// The entry is logged with the CopyButtonClicked action, the same action used by
        /// LogCopyLorvinoLinkButtonClicked.
        /// </summary>
        public void LogChangeRole(LorvinoDescriptor lorvinoDescriptor, string email, LorvinoCollaboratorRole newRole,
            bool isContact,
            bool? isLorvinoUser, UserId contactId, bool isSucceeded)
        {
            // The new role is logged as a "collaborator_role" field, added after the shared
            // collaborator fields below.
            var roleStatusValue = logObjectFactory.CreateLogField("collaborator_role", newRole);

            var logFields = GetCollaboratorInfoLogFields(email, isContact, isLorvinoUser, contactId);
            logFields.Add(roleStatusValue);

            LogWithLorvinoInfo(lorvinoDescriptor,
                ActionLogFieldValues.CopyButtonClicked,
                ObjectLogFieldValues.LorvinoCollaboratorRoleDropdown,
                TriggerLogFieldValues.FormField,
                isSucceeded,
                logFields.ToArray());
        }

        public void LogShareDialogLoad(LorvinoDescriptor lorvinoDescriptor, OnlinePrivacyLevels? privacy, bool? copyright,
            bool isSucceeded)
        {
            var logFields = new System.Collections.Generic.List<ILogField>();

            if (privacy.HasValue)
            {
                var privacyLevelLogField = logObjectFactory.CreateLogField("online_privacy_level", privacy.Value);
                logFields.Add(privacyLevelLogField);
            }

            if (copyright.HasValue)
            {
                var checkboxState = copyright.Value ? CheckedLogFieldValues.Checked : CheckedLogFieldValues.Unchecked;
                var copyrightOnCheckedState = logObjectFactory.CreateLogField("reusable_checkbox_state", checkboxState);
                logFields.Add(copyrightOnCheckedState);
            }

            LogWithLorvinoInfo(lorvinoDescriptor,
                ActionLogFieldValues.Loaded,
                ObjectLogFieldValues.ShareDialog,
                TriggerLogFieldValues.FormField,
                isSucceeded,
                logFields.ToArray()
            );
        }

        /// <summary>
        /// Returns a new list on each call, so callers can add their own field before converting it
        /// to an array. A missing value is written as the literal "none": a null or empty email, a
        /// null isLorvinoUser, or a contactId whose IsValid returns false. Bools go through
        /// ToString, so true becomes "True".
        /// </summary>
        private System.Collections.Generic.List<ILogField> GetCollaboratorInfoLogFields(
            string email, bool isContact, bool? isLorvinoUser, UserId contactId)
        {
            var emailLogField = logObjectFactory
                .CreateLogField("email", string.IsNullOrEmpty(email) ? "none" : email);
            var isContactLogField = logObjectFactory.CreateLogField("is_contact", isContact.ToString());
            var isLorvinoUserLogField = logObjectFactory
                .CreateLogField("is_lorvino_user", isLorvinoUser.HasValue ? isLorvinoUser.ToString() : "none");
            var collaboratorLogField = logObjectFactory
                .CreateLogField("collaborator_user_id", (contactId.IsValid() ? contactId.Value.ToString() : "none"));

            var logFields = new System.Collections.Generic.List<ILogField>()
            {
                emailLogField,
                isContactLogField,
                isLorvinoUserLogField,
                collaboratorLogField,
            };
            return logFields;
        }

        /// <summary>
        /// Maps isSucceeded to Successful or Failed and appends it as a "status" field after the
        /// caller's fields. It also forwards the same value so the manager can pick the level. For
        /// example, false gives a Failed field and a LogBasedOnStatusValue call with Failed.
        /// </summary>
        private void LogWithLorvinoInfo(LorvinoDescriptor lorvinoDescriptor, ActionLogFieldValues action,
            ObjectLogFieldValues objectValue, TriggerLogFieldValues trigger, bool isSucceeded,
            params ILogField[] additionalFields)
        {
            var status = isSucceeded ? StatusLogFieldValues.Successful : StatusLogFieldValues.Failed;

            var statusLog = logObjectFactory.CreateLogField("status", status);
            // ToList copies the params array into a new list, so adding the status field leaves
            // the caller's array unchanged.
            var currentAdditionalFields = additionalFields.ToList();
            currentAdditionalFields.Add(statusLog);

            // status is an enum, not a bool, so this call cannot resolve back to this overload. It
            // binds to the one below through the nullable parameter.
            LogWithLorvinoInfo(lorvinoDescriptor, action, objectValue, trigger, status, currentAdditionalFields.ToArray());
        }

        private void LogWithLorvinoInfo(LorvinoDescriptor lorvinoDescriptor, ActionLogFieldValues action,
            ObjectLogFieldValues objectValue, TriggerLogFieldValues trigger, StatusLogFieldValues? status = null,
            params ILogField[] additionalFields)
        {
            // lorvinoDescriptor is dereferenced here without a check, so a null descriptor throws
            // before anything is logged.
            var logEntry = logObjectFactory.CreateLogEntry(action, objectValue, trigger, lorvinoDescriptor.Lid,
                lorvinoDescriptor.Oid);

            // Fields are added in a fixed order: the feature tag, then the helper's Lorvino
            // details, then the caller's fields.
            AddFeatureLogEntry(logEntry);

            lorvinoLogInfoHelper.AddLorvinoInfoToLogEntry(logEntry, lorvinoDescriptor);
            logEntry.AddFields(additionalFields);
            // A null status means the public caller supplied no success flag. Those entries go to
            // Info, and all others go to LogBasedOnStatusValue.
            if (status != null)
            {
                loggingManager.LogBasedOnStatusValue((StatusLogFieldValues) status, logEntry);
            }
            else
            {
                loggingManager.Info(logEntry);
            }
        }
        
        private void AddFeatureLogEntry(ILogEntry logEntry)
        {
            // Every entry written by this class passes through here and carries feature "share".
            logEntry.AddField(logObjectFactory, "feature", "share");
        }
    }
}
