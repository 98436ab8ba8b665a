/*
 * Converts a bool to 1 or 0, either as an int or as the string "1" or "0".
 */
namespace JalleRio.Windows.Common.Utils
{
    public static class BooleanExtensions
    {
        public static string ToUintString(this bool value)
        {
            return value ? "1" : "0";
        }

        public static int ToUint(this bool value)
        {
            return value ? 1 : 0;
        }
    }
}
