/*
 * Maps permission flags to a role with edit taking precedence: (true, any) gives Editor, (false,
 * true) Commenter, (false, false) Viewer.
 */
using System;
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.Share {
    public static class ContributionTypeHelper {
        public static ContributionType GetContributionType(Boolean canEdit, Boolean canComment) {
            if (canEdit) {
                return ContributionType.Editor;
            }
            return canComment ? ContributionType.Commenter : ContributionType.Viewer;
        }
    }
}
