/*
 * MEF contract for user settings. Editor settings come back as a raw string and are switched by
 * name with a bool. Private settings are typed, and each one is set by name with a value of any
 * type.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;

    using Models.ServiceRequestResults;

    [InheritedExport]
    public interface IUserSettingsService
    {
        Task<string> GetEditorUserSettingsAsync();

        Task<bool> SetEditorUserSettingAsync(string settingName, bool enable);

        Task<PrivateUserSettings> GetPrivateUserSettingsAsync();

        Task<bool> SetPrivateUserSettingAsync<T>(string settingName, T value);
    }
}
