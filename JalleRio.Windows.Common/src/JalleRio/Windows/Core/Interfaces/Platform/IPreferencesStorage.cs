/*
 * Declares a string key/value preference store with secure values; [InheritedExport] makes MEF
 * export every implementing class under this interface.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface IPreferencesStorage
    {
        void DeleteValues();
        
        void StoreSecure(string key, string value, bool save);

        bool Remove(string key, bool save);

        string GetSecureValue(string key);

        void Save();
    }
}
