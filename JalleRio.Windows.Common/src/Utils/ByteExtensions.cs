/*
 * Searches a byte array for a byte sequence. FindFirst scans forward from a start index, and
 * FindLast scans backward from the last position where the pattern still fits. Both test each
 * candidate position with IsMatch. Null or empty inputs, a pattern longer than the array, or no
 * match at all give -1.
 */
namespace JalleRio.Windows.Common.Utils
{
    public static class ByteExtensions
    {
        public static int FindFirst(this byte[] array, byte[] pattern, int from = 0)
        {
            if ((array == null) || (pattern == null) || (array.Length == 0) || (pattern.Length == 0) ||
                (pattern.Length > array.Length))
            {
                return -1;
            }

            // Positions near the end where the pattern cannot fit are rejected inside IsMatch. For
            // example, array {1,2,3,2,3} with pattern {2,3} returns 1.
            for (int i = from; i < array.Length; i++)
            {
                if (IsMatch(array, i, pattern))
                {
                    return i;
                }
            }

            return -1;
        }

        public static int FindLast(this byte[] array, byte[] pattern, bool isInclusive = false)
        {
            if ((array == null) || (pattern == null) || (array.Length == 0) || (pattern.Length == 0) ||
                (pattern.Length > array.Length))
            {
                return -1;
            }
            for (int i = array.Length - pattern.Length; i >= 0; i--)
            {
                if (IsMatch(array, i, pattern))
                {
                    // With isInclusive the index just past the match is returned: in the same
                    // example the match at 3 gives 5 instead of 3.
                    return i + (isInclusive ? pattern.Length : 0);
                }
            }
            return -1;
        }

        private static bool IsMatch(byte[] array, int position, byte[] pattern)
        {
            // Stops a comparison from reading past the end of the array.
            if (pattern.Length > (array.Length - position))
            {
                return false;
            }

            for (int i = 0; i < pattern.Length; i++)
            {
                if (array[position + i] != pattern[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
