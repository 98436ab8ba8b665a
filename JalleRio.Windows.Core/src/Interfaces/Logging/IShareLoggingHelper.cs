using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Logging;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    [InheritedExport]
    public interface IShareLoggingHelper
    {
        void LogCopyLorvinoLinkButtonClicked(LorvinoDescriptor lorvinoDescriptor);

        void LogLorvinoLinkCopied(LorvinoDescriptor lorvinoDescriptor);

        void LogChangePrivacyLevel(LorvinoDescriptor lorvinoDescriptor, OnlinePrivacyLevels newPrivacy, bool isSucceeded);

        void LogChangeCopyright(LorvinoDescriptor lorvinoDescriptor, bool newCopyright, bool isSucceeded);

        /// <summary>
        /// isLorvinoUser is nullable, so null stands apart from both true and false.
        /// </summary>
        void LogAddCollaborator(LorvinoDescriptor lorvinoDescriptor, string email, bool canEdit, bool isContact,
            bool? isLorvinoUser, UserId contactId, bool isSucceeded);

        /// <summary>
        /// Takes the same contact fields as LogAddCollaborator, including the nullable
        /// isLorvinoUser, but takes a role in place of the edit flag.
        /// </summary>
        void LogChangeRole(LorvinoDescriptor lorvinoDescriptor, string email, LorvinoCollaboratorRole newRole, bool isContact,
            bool? isLorvinoUser, UserId contactId, bool isSucceeded);

        void LogShareDialogLoad(LorvinoDescriptor lorvinoDescriptor, OnlinePrivacyLevels? privacy, bool? copyright,
            bool isSucceeded);
    }
}
