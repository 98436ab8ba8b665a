/*
 * Contract for secure key-value string storage, with one store call that skips saving and a
 * separate Save.
 */
namespace JalleRio.Windows.Core.Interfaces.Platform
{
    public interface IPreferencesStorage
    {
        void DeleteValues();
        void StoreSecure(string key, string value);
        void StoreSecureWithoutSave(string key, string value);
        string GetSecureValue(string key);
        void Save();
    }
}
