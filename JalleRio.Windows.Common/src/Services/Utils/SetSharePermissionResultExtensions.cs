/*
 * Counts a share-permission result as succeeded only when Success is true and a Collaborator came
 * back; a null result gives false.
 */
using JalleRio.Windows.Common.Services.Models.Share;

namespace JalleRio.Windows.Common.Services.Utils
{
    public static class SetSharePermissionResultExtensions
    {
        public static bool IsSucceeded(this SetSharePermissionResult item) => item?.Success == true && item.Collaborator != null;
    }
}
