/*
 * Converts a bool to the DWORD value 1 or 0 and back again. Any other integer, such as 2 or -1,
 * reads as the caller's fallback rather than as true or false.
 */
namespace JalleRio.Windows.Desktop
{
    public static class DWordExtensions
    {
        private const int TrueDWord = 1;
        private const int FalseDWord = 0;

        public static int ToDWord(this bool value)
        {
            return value ? TrueDWord : FalseDWord;
        }

        public static bool ToBool(this int dWordValue, bool fallbackValue)
        {
            if (dWordValue == TrueDWord)
            {
                return true;
            }

            if (dWordValue == FalseDWord)
            {
                return false;
            }

            return fallbackValue;
        }
    }
}
