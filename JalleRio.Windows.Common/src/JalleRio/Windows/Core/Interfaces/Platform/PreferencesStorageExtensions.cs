/*
 * Lets callers read, write and remove secure preferences by PreferencesStorageKeys value instead
 * of raw strings. Every method turns the key into a string through Description(), which gives the
 * EnumMember value when the member has one and the member name otherwise, and then forwards to the
 * string-keyed IPreferencesStorage member. The bool overloads convert on the way: they write
 * bool.ToString() and read back through ToBool with a fallback from the caller.
 */
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    public static class PreferencesStorageExtensions
    {
        public static string GetSecureValue(this IPreferencesStorage preferencesStorage, PreferencesStorageKeys key)
        {
            return preferencesStorage.GetSecureValue(key.Description());
        }

        public static bool GetSecureValue(this IPreferencesStorage preferencesStorage, PreferencesStorageKeys key,
            bool fallbackValue)
        {
            // The stored string goes to ToBool together with fallbackValue, so the fallback is
            // applied by that conversion.
            return preferencesStorage.GetSecureValue(key.Description()).ToBool(fallbackValue);
        }

        public static void StoreSecure(this IPreferencesStorage preferencesStorage, PreferencesStorageKeys key,
            string value, bool save = false)
        {
            preferencesStorage.StoreSecure(key.Description(), value, save);
        }

        public static void StoreSecure(this IPreferencesStorage preferencesStorage, PreferencesStorageKeys key,
            bool value, bool save = false)
        {
            // bool.ToString() writes "True" or "False", which is the text the bool-reading
            // overload later passes to ToBool.
            preferencesStorage.StoreSecure(key.Description(), value.ToString(), save);
        }

        public static bool Remove(this IPreferencesStorage preferencesStorage, PreferencesStorageKeys key,
            bool save = false)
        {
            return preferencesStorage.Remove(key.Description(), save);
        }
    }
}
