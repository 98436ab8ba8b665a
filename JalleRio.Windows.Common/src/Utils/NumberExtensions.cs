/*
 * Range and finiteness checks: IsInRangeInclusive includes both bounds, and IsRealNumber rejects
 * NaN and both infinities.
 */
namespace JalleRio.Windows.Common.Utils
{
    public static class NumberExtensions
    {
        public static bool IsInRangeInclusive(this int i, int minimum, int maximum)
        {
            return (i >= minimum) && (i <= maximum);
        }

        public static bool IsRealNumber(this double d)
        {
            return !double.IsNaN(d) && !double.IsInfinity(d);
        }
    }
}
