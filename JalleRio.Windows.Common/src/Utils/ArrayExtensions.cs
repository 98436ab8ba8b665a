/*
 * Helpers for integer lists held as comma-separated text, and a null-or-empty check for arrays.
 */
using System;
using System.Linq;

namespace JalleRio.Windows.Common.Utils
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// Blank entries are skipped and the rest are trimmed, so "1, 2,,3" gives [1,2,3]. Null
        /// input, or any entry int.Parse rejects such as "1,x", gives an empty array rather than a
        /// partial one.
        /// </summary>
        public static int[] IntArrayFromString(this string items)
        {
            try
            {
                return items?.Split(',')
                    .Where(t => !string.IsNullOrWhiteSpace(t))
                    .Select(t => int.Parse(t.Trim()))
                    .ToArray() ?? new int[] {};
            }
            catch
            {
                return new int[] {};
            }
        }

        public static bool IsNullOrEmpty<T>(this T[] items)
        {
            return items == null || items.Length == 0;
        }
    }
}
