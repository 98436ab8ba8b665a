/*
 * Reverses the order of a byte array, as when switching a multi-byte value between big- and
 * little-endian.
 */
using System;

namespace JalleRio.Windows.Common.Utils
{
    public static class BitConverterExtensions
    {
        public static byte[] ChangeEndianness(this byte[] byteArray)
        {
            if (byteArray == null)
            {
                return null;
            }

            // Works on a copy, so the caller's array is untouched: {1,2,3,4} returns {4,3,2,1}.
            var swapped = new byte[byteArray.Length];
            Buffer.BlockCopy(byteArray, 0, swapped, 0, byteArray.Length);
            Array.Reverse(swapped);
            return swapped;
        }
    }
}
