/*
 * MEF-exported user settings contract. Whole settings come back as strings, and single settings
 * are bools keyed by string. Lookups return bool?, and changes take a boolean saveToServer flag.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface IEditorUserSettingsStorage
    {
        Task<string> GetUserSettingsAsync();
        Task<string> DownloadUserSettingsFromServerAsync();
        Task<bool> ChangeUserSettingAsync(string key, bool value, bool saveToServer);
        Task<bool?> GetSettingValueAsync(string key);
        Task<bool?> GetSettingValueOnServerAsync(string key);
    }
}
