/*
 * MEF-exported contract for reading and writing bool and string values in the registry, at global
 * or per-user scope. Keys are the enum types RegistryBoolStorageKeys and
 * RegistryStringStorageKeys, so only predefined keys can be addressed.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Interfaces
{
    [InheritedExport]
    public interface IRegistryStorage
    {
        bool TryReadPerGlobalBoolValue(RegistryBoolStorageKeys boolStorageKey);

        string TryReadPerGlobalStringValue(RegistryStringStorageKeys stringStorageKey);

        bool TryWriteGlobalBoolValue(RegistryBoolStorageKeys boolStorageKey, bool value);

        bool TryWriteGlobalStringValue(RegistryStringStorageKeys stringStorageKey, string value);

        /// <summary>
        /// Per-user access needs the userId string in addition to the key. Per-user access exists
        /// only for bool values.
        /// </summary>
        bool TryReadPerUserBoolValue(RegistryBoolStorageKeys boolStorageKey, string userId);

        bool TryWriteUserBoolValue(RegistryBoolStorageKeys boolStorageKey, bool value, string userId);
    }
}
