/*
 * Compares TemplateWithJson items by Id alone, so templates with the same template and theme ids
 * are equal whatever their version.
 */
using System.Collections.Generic;

namespace JalleRio.Windows.Common.Services.Models
{
    public class TemplateByOnlyIdAndNotByVersionEqualityComparer : IEqualityComparer<TemplateWithJson>
    {
        public bool Equals(TemplateWithJson x, TemplateWithJson y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // Only one side can be null here, since two nulls already returned true above.
            if (x == null || y == null)
            {
                return false;
            }

            return x.Id.Equals(y.Id);
        }

        public int GetHashCode(TemplateWithJson obj)
        {
            if (obj == null)
            {
                // Null hashes to 0, consistent with Equals treating two nulls as equal.
                return 0;
            }

            return obj.Id.GetHashCode();
        }
    }
}
