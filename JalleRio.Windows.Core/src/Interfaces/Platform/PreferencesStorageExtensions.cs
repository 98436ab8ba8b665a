/*
 * Lets callers use PreferencesStorageKeys values with the secure preferences store. Each overload
 * turns the key into its Description() string and forwards to the string-keyed IPreferencesStorage
 * member, passing save through unchanged. Booleans are stored as text and read back through
 * ToBool, which gets the caller's fallback.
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

        public static bool GetSecureValue(this IPreferencesStorage preferencesStorage, PreferencesStorageKeys key, bool fallbackValue)
        {
            return preferencesStorage.GetSecureValue(key.Description()).ToBool(fallbackValue);
        }

        public static void StoreSecure(this IPreferencesStorage preferencesStorage, PreferencesStorageKeys key, string value, bool save = false)
        {
            preferencesStorage.StoreSecure(key.Description(), value, save);
        }

        public static void StoreSecure(this IPreferencesStorage preferencesStorage, PreferencesStorageKeys key, bool value, bool save = false)
        {
            // bool.ToString() writes "True" or "False", the text that the boolean GetSecureValue
            // overload later parses.
            preferencesStorage.StoreSecure(key.Description(), value.ToString(), save);
        }
        
        public static bool Remove(this IPreferencesStorage preferencesStorage, PreferencesStorageKeys key, bool save = false)
        {
            return preferencesStorage.Remove(key.Description(), save);
        }
    }
}
