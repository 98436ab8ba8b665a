/*
 * Builds LorvinoCollaboratorItem view items from collaborator data in sharing responses, and masks
 * email addresses. ToLorvinoCollaboratorItem creates a new item from SharingInformation. UpdateBy
 * refreshes an existing item in place from a SetSharePermissionResult collaborator.
 */
using System;
using System.Text.RegularExpressions;
using NorbeTia.ViewModels.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models.Share;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Utils;

namespace NorbeTia.Models
{
    public static class LorvinoCollaboratorItemExtensions
    {
        private const string EmailObfuscatorChar = "*";
        /// <summary>
        /// Matches every character other than '.' and '@', so dots and at-signs are the only
        /// characters left visible.
        /// </summary>
        private static Regex EmailObfuscatorRegex = new Regex("[^.@]");

        public static LorvinoCollaboratorItem ToLorvinoCollaboratorItem(this SharingInformation.LorvinoCollaborator collaborator,
            ICoreCollaboratorListViewModel collaboratorListViewModel)
        {
            var avatar = collaborator.Avatar.GetNotBlankAvatar();

            // Owners and editors both count as contributors, and the second argument to
            // GetContributionType is fixed to false. The final argument flags the item as the
            // current user when its id equals the list's CurrentUserId.
            return new LorvinoCollaboratorItem(collaboratorListViewModel,
                collaborator.Email,
                ContributionTypeHelper.GetContributionType(collaborator.IsOwner || collaborator.IsEditor, false),
                collaborator.Id,
                collaborator.IsOwner,
                avatar,
                collaborator.Name,
                collaborator.Id == collaboratorListViewModel.CurrentUserId);
        }

        public static void UpdateBy(this LorvinoCollaboratorItem item,
            SetSharePermissionResult.LorvinoCollaborator collaborator)
        {
            // With an invalid id, the item's earlier Id is kept and IsLorvinoUser becomes false.
            if (collaborator.Id.IsValid())
            {
                item.Id = collaborator.Id;
                item.IsLorvinoUser = true;
            }
            else
            {
                item.IsLorvinoUser = false;
            }

            // After an update the item is never marked as owner, and it is no longer in progress.
            item.IsOwner = false;
            item.Avatar = collaborator.Avatar.GetNotBlankAvatar();
            item.Name = collaborator.Name;
            item.IsInProgress = false;
        }

        public static string Obfuscate(this string email)
        {
            // Strings of length 0 or 1 are returned unchanged.
            if (email.Length <= 1)
            {
                return email;
            }

            return email.Substring(0, 1) + EmailObfuscatorRegex.Replace(email.Substring(1), EmailObfuscatorChar);
        }
    }
}
