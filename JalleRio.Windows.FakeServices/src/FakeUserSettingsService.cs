/*
 * Fakes user settings lookups keyed on the current test user. Three onboarding users receive a
 * fixed editor settings JSON string, and one of them also gets private settings with
 * SeenDetailedView set, while all other users get null. Both setters accept any input and report
 * success.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;
using Newtonsoft.Json.Linq;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.FakeServices
{
    public class FakeUserSettingsService : IUserSettingsService
    {
        public async Task<string> GetEditorUserSettingsAsync()
        {
            // The returned text sets HIDE_DESKTOP_ONBOARDING_POPUP to true and uses single-quoted
            // strings.
            if (TestUsers.I.CurrentUser == "pitch-onboarding-noanalytics" || TestUsers.I.CurrentUser == "pitch-onboarding-noanalytics-onelink"
                || TestUsers.I.CurrentUser == "pitch-onboarding-hasanalytics-onelink")
                return await Task.FromResult("{'desktop_full':true,'registration_date':'','boolean_settings':{'HIDE_DESKTOP_ONBOARDING_POPUP':true}}");
            else
                return await Task.FromResult<string>(null);
        }

        public async Task<PrivateUserSettings> GetPrivateUserSettingsAsync()
        {
            // Only pitch-onboarding-noanalytics gets private settings; the two onelink users get
            // null here even though they receive editor settings.
            if (TestUsers.I.CurrentUser == "pitch-onboarding-noanalytics")
                return await Task.FromResult(new PrivateUserSettings() { SeenDetailedView = true });
            else
                return await Task.FromResult<PrivateUserSettings>(null);
        }

        public async Task<bool> SetEditorUserSettingAsync(string settingName, bool enable)
        {
            return await Task.FromResult(true);
        }

        public async Task<bool> SetPrivateUserSettingAsync<T>(string settingName, T value)
        {
            return await Task.FromResult(true);
        }
    }
}
