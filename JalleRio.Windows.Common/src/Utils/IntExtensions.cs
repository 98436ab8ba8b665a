using System.Runtime.CompilerServices;

namespace JalleRio.Windows.Common.Utils
{
    /// <summary>
    /// Both bounds are inclusive; if minimum is greater than maximum no value of i can satisfy both
    /// checks, so the result is always false.
    /// </summary>
    public static class IntExtensions
    {
        /// <summary>
        /// Determines whether if the value falls between or equal to <see cref="minimum"/> and/or <see cref="maximum"/>.
        /// </summary>
        /// <param name="i"></param>
        /// <param name="minimum">The lower boundary; may be equal to <see cref="maximum"/>.</param>
        /// <param name="maximum">The upper boundary; may be equal to <see cref="minimum"/>.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsInRangeInclusive(this int i, int minimum, int maximum) { return i >= minimum && i <= maximum; }
    }
}
