/*
 * Turns a set of share permission flags into a comma-separated list of their integer values for a
 * POST body.
 */
using System.Linq;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Common.Services.Models
{
    public static class LorvinoSharePermissionsExtensions
    {
        public static string ToPostData(this LorvinoSharePermissions permissions)
        {
            var flagsAsInt = EnumHelpers.GetAllValues<LorvinoSharePermissions>()
                .Where(flag => permissions.HasFlag(flag))
                .Select(flag => ((int) flag).ToString())
                .OrderBy(flagAsInt => flagAsInt);

            return string.Join(",", flagsAsInt);
        }
    }
}
