/*
 * Maps edit and comment permissions to a contribution type, where edit wins: canEdit true gives
 * Editor whatever canComment is, and neither permission gives Viewer.
 */
using JalleRio.Windows.Core.Models.Enums;
namespace JalleRio.Windows.Core.Utils
{
    public static class ContributionTypeHelper
    {
        public static ContributionType GetContributionType(bool canEdit, bool canComment)
        {
            if (canEdit)
            {
                return ContributionType.Editor;
            }
            if (canComment)
            {
                return ContributionType.Commenter;
            }
            return ContributionType.Viewer;
        }
    }
}
