/*
 * Enriches an existing log entry with four fields derived from a descriptor: type, privacy, user
 * rights and ownership. Ownership compares the signed-in account's UserId from preferences storage
 * with the descriptor's OwnerId, and it reads that account at the moment of each call.
 */
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public class LorvinoLogInfoHelper : ILorvinoLogInfoHelper
    {
        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly ILogObjectFactory logObjectFactory;

        public LorvinoLogInfoHelper(IPreferencesDataStorage preferencesDataStorage, ILogObjectFactory logObjectFactory)
        {
            this.preferencesDataStorage = preferencesDataStorage;
            this.logObjectFactory = logObjectFactory;
        }

        public void AddLorvinoInfoToLogEntry(ILogEntry logEntry, LorvinoDescriptor lorvinoDescriptor)
        {
            // Fields are appended in the order type, privacy, rights, ownership. The privacy field
            // keeps the raw PrivacyLevel, while the type field collapses it to two values.
            var lorvino_type = GetLorvinoTypeInfo(lorvinoDescriptor);
            var lorvino_privacy = logObjectFactory.CreateLogField("lorvino_privacy", lorvinoDescriptor.PrivacyLevel);
            var user_rights = GetUserRightInfo(lorvinoDescriptor);
            var lorvino_ownership = GetLorvinoOwnershipInfo(lorvinoDescriptor);
            logEntry.AddFields(lorvino_type, lorvino_privacy, user_rights, lorvino_ownership);
        }

        private ILogField GetLorvinoOwnershipInfo(LorvinoDescriptor lorvinoDescriptor)
        {
            // Equal ids give Owned; any other id, such as a different user's, gives Shared.
            var lorvino_ownership = preferencesDataStorage.UserAccount.UserId == lorvinoDescriptor.OwnerId ? LorvinoOwnerShipLogFieldValues.Owned : LorvinoOwnerShipLogFieldValues.Shared;
            return logObjectFactory.CreateLogField("lorvino_ownership", lorvino_ownership);
        }

        private ILogField GetUserRightInfo(LorvinoDescriptor lorvinoDescriptor)
        {
            // CanEdit true gives Creator; false gives Consumer.
            var user_rights = lorvinoDescriptor.CanEdit ? UserRightsLogFieldValues.Creator : UserRightsLogFieldValues.Consumer;
            return logObjectFactory.CreateLogField("user_rights", user_rights);
        }

        private ILogField GetLorvinoTypeInfo(LorvinoDescriptor lorvinoDescriptor)
        {
            // Only DesktopPrivacyLevel.Private maps to Private; every other level is logged as
            // Public.
            var lorvino_type = lorvinoDescriptor.PrivacyLevel == DesktopPrivacyLevel.Private ? LorvinoTypeLogFieldValues.Private : LorvinoTypeLogFieldValues.Public;
            return logObjectFactory.CreateLogField("lorvino_type", lorvino_type);
        }
    }
}
