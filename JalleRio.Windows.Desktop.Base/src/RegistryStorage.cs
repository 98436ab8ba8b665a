/*
 * Keeps bool and string settings in the current user's registry hive, under the base path joined
 * with the subclass's AppNameRegistryKeySubPath and, for per-user bools, a userId segment. The
 * public Try methods turn an enum key into a value name with Description() and a default with
 * DefaultValue(), then call the read and write helpers. Those helpers validate their arguments,
 * build the path with GetSubKeyPath and open or create the key. Bools are stored as DWORD 1 or 0
 * through ToDWord and ToBool. Every exception is swallowed: writes then return false, bool reads
 * return the key's default and string reads return null.
 */
using System;
using System.Linq;
using JalleRio.Windows.Common.Interfaces;
using Microsoft.Win32;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Desktop
{
    public abstract class RegistryStorage : IRegistryStorage
    {
        private const string AppRegistryKeyBasePath = @"Software\Lorvino";

        /// <summary>
        /// Segment placed right after the base path for every value this class reads or writes.
        /// </summary>
        public abstract string AppNameRegistryKeySubPath { get; }

        public bool TryWriteUserBoolValue(RegistryBoolStorageKeys boolStorageKey, bool value, string userId)
        {
            var registryValueName = boolStorageKey.Description();
            try
            {
                // userId becomes one extra path segment, so each id gets its own subkey below the
                // app key.
                return WriteDWordValue(value.ToDWord(), registryValueName, Registry.CurrentUser, userId);
            }
            catch
            {
                return false;
            }
        }

        public bool TryReadPerUserBoolValue(RegistryBoolStorageKeys boolStorageKey, string userId)
        {
            var defaultValue = boolStorageKey.DefaultValue();
            var registryValueName = boolStorageKey.Description();
            try
            {
                // A missing subkey or value yields the default's DWORD, which ToBool turns back
                // into the default. A stored 5 also falls back to the default.
                return ReadDWordValue(defaultValue.ToDWord(), registryValueName, Registry.CurrentUser, userId)
                    .ToBool(defaultValue);
            }
            catch
            { }
            return defaultValue;
        }

        public bool TryWriteGlobalBoolValue(RegistryBoolStorageKeys boolStorageKey, bool value)
        {
            var registryValueName = boolStorageKey.Description();
            try
            {
                // There are no extra segments, so the value sits in the app key itself and is
                // shared by every userId, though it is still under the current Windows user.
                return WriteDWordValue(value.ToDWord(), registryValueName, Registry.CurrentUser);
            }
            catch
            {
                return false;
            }
        }

        public bool TryWriteGlobalStringValue(RegistryStringStorageKeys stringStorageKey, string value)
        {
            var registryValueName = stringStorageKey.Description();
            try
            {
                return WriteStringValue(value, registryValueName, Registry.CurrentUser);
            }
            catch
            {
                return false;
            }
        }

        public bool TryReadPerGlobalBoolValue(RegistryBoolStorageKeys boolStorageKey)
        {
            var defaultValue = boolStorageKey.DefaultValue();
            var registryValueName = boolStorageKey.Description();
            try
            {
                return ReadDWordValue(defaultValue.ToDWord(), registryValueName, Registry.CurrentUser)
                    .ToBool(defaultValue);
            }
            catch
            { }
            return defaultValue;
        }

        public string TryReadPerGlobalStringValue(RegistryStringStorageKeys stringStorageKey)
        {
            var registryValueName = stringStorageKey.Description();
            try
            {
                return ReadStringValue(registryValueName, Registry.CurrentUser);
            }
            catch
            {
            }
            // Null after a failure, matching what ReadStringValue returns for a missing key or for
            // a value that is not a string.
            return null;
        }

        public virtual int ReadDWordValue(int defaultValue, string registryValueName, RegistryKey rootKey, params string[] subKeyNames)
        {
            registryValueName.ThrowIfNullOrWhiteSpace(nameof(registryValueName));

            if (rootKey == null)
            {
                // Errors thrown here reach the Try callers, which catch them.
                throw new ArgumentException("Rootkey should not be null");
            }
            var subKeyPath = GetSubKeyPath(subKeyNames);

            // OpenSubKey opens read-only and returns null when the key does not exist, so a read
            // never creates anything.
            using (var subKey = rootKey.OpenSubKey(subKeyPath))
            {
                if (subKey == null)
                {
                    return defaultValue;
                }
                // GetValue hands back defaultValue when the name is absent. Convert.ToInt32 also
                // accepts a numeric string value, while a non-numeric one throws to the caller.
                return Convert.ToInt32(subKey.GetValue(registryValueName, defaultValue));
            }
        }

        private string ReadStringValue(string registryValueName, RegistryKey rootKey, params string[] subKeyNames)
        {
            registryValueName.ThrowIfNullOrWhiteSpace(nameof(registryValueName));

            if (rootKey == null)
            {
                throw new ArgumentException("Rootkey should not be null");
            }
            var subKeyPath = GetSubKeyPath(subKeyNames);

            using (var subKey = rootKey.OpenSubKey(subKeyPath))
            {
                return subKey?.GetValue(registryValueName) as string;
            }
        }

        public virtual bool WriteDWordValue(int value, string registryValueName, RegistryKey rootKey, params string[] subKeyNames)
        {
            registryValueName.ThrowIfNullOrWhiteSpace(nameof(registryValueName));

            if (rootKey == null)
            {
                throw new ArgumentException("Rootkey should not be null");
            }
            var subKeyPath = GetSubKeyPath(subKeyNames);

            // CreateSubKey opens the key writable, creating any missing part of the path first.
            using (var subKey = rootKey.CreateSubKey(subKeyPath))
            {
                if (subKey == null)
                {
                    return false;
                }
                subKey.SetValue(registryValueName, value, RegistryValueKind.DWord);
                return true;
            }
        }

        private bool WriteStringValue(string value, string registryValueName, RegistryKey rootKey, params string[] subKeyNames)
        {
            registryValueName.ThrowIfNullOrWhiteSpace(nameof(registryValueName));

            if (rootKey == null)
            {
                throw new ArgumentException("Rootkey should not be null");
            }
            var subKeyPath = GetSubKeyPath(subKeyNames);

            using (var subKey = rootKey.CreateSubKey(subKeyPath))
            {
                if (subKey == null)
                {
                    return false;
                }
                subKey.SetValue(registryValueName, value, RegistryValueKind.String);
                return true;
            }
        }

        private string GetSubKeyPath(params string[] subKeyNames)
        {
            // Example: sub path App and names [u1] give the base path, then App, then u1, joined
            // with backslashes. With no names the path stops at App.
            return string.Join(@"\", new[] { AppRegistryKeyBasePath, AppNameRegistryKeySubPath }.Concat(subKeyNames));
        }
    }
}
