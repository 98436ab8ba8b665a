/*
 * Reads and writes a user's settings on a remote presentations service through an injected HTTP
 * client, using two separate APIs. The editor settings API is called without a user id and is
 * configured by boolean switches sent as form fields. The private settings API is a v4 endpoint
 * keyed by the current account's user id: reads deserialize the user_settings part of the reply,
 * and writes PUT one JSON value per setting. Each call chains request options and gives a fallback
 * (null or false) to InCaseOfErrorReturn.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services
{
    public class UserSettingsService : IUserSettingsService
    {
        /// <summary>
        /// Used only as the Referer of the private-setting PUT; the other constants are full URLs,
        /// not paths relative to this one.
        /// </summary>
        private const string BaseUrl = "https://presentations.example";
        private const string GetEditorForUserSettingsEndpoint = "https://presentations.example/api/usersettings/";
        private const string SetEditorUserSettingsEndpoint = "https://presentations.example/api/usersettings/set/";
        /// <summary>
        /// The {0} placeholder takes the user id, both for the GET and inside GetUrlForPut before
        /// the setting name is appended.
        /// </summary>
        private const string UserSettingsEndpoint = "https://presentations.example/api/v4/usersettings/{0}/";

        private readonly IHttpClient httpClient;
        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly ISerializationHelper serializationHelper;

        public UserSettingsService(
            IHttpClient httpClient,
            IPreferencesDataStorage preferencesDataStorage,
            ISerializationHelper serializationHelper)
        {
            this.httpClient = httpClient;
            this.preferencesDataStorage = preferencesDataStorage;
            this.serializationHelper = serializationHelper;
        }

        /// <summary>
        /// Read from preferences storage on every access, so each request uses whatever account is
        /// stored at call time.
        /// </summary>
        private UserId UserId => preferencesDataStorage.UserAccount.UserId;

        /// <summary>
        /// The reply is returned as raw JSON without parsing, or null if the request fails.
        /// </summary>
        public async Task<string> GetEditorUserSettingsAsync()
        {
            var json =
                await
                    httpClient
                        .GetAsync<string>(GetEditorForUserSettingsEndpoint)
                        .WithXLorvinoHeader()
                        .InCaseOfErrorReturn(null);

            return json;
        }

        /// <summary>
        /// The turn_off=1 field is added only when enable is false, so enabling sends only the type
        /// and name fields.
        /// </summary>
        public async Task<bool> SetEditorUserSettingAsync(string boolSettingName, bool enable)
        {
            var responseJson =
                await
                    httpClient.PostAsync(SetEditorUserSettingsEndpoint)
                        .WithXLorvinoHeader()
                        .WithFormData("type", "boolean")
                        .WithFormData("name", boolSettingName)
                        .WithConditionalFormData(!enable, "turn_off", "1")
                        .InCaseOfErrorReturn(false);

            return responseJson;
        }

        /// <summary>
        /// Passed as the converter in GetPrivateUserSettingsAsync, so the reply is reduced to its
        /// user_settings value before being returned.
        /// </summary>
        public virtual PrivateUserSettings GetUserSettingsPart(string json)
        {
            return serializationHelper.GetValueFromJson<PrivateUserSettings>(json, "user_settings");
        }

        public async Task<PrivateUserSettings> GetPrivateUserSettingsAsync()
        {
            var result =
                await
                    httpClient.GetAsync<string>(UserSettingsEndpoint, UserId)
                        .WithConverter(GetUserSettingsPart)
                        .InCaseOfErrorReturn(null);

            return result;
        }

        private string GetUrlForPut(string baseUrl, string settingName)
        {
            // The inner Format fills in the user id, and the outer one appends the name and a
            // slash, e.g. user id 42 and setting "theme" give ".../usersettings/42/theme/".
            return string.Format("{0}{1}/", string.Format(baseUrl, UserId), settingName);
        }

        public async Task<bool> SetPrivateUserSettingAsync<T>(string settingName, T value)
        {
            // This call sends a Referer instead of the X-Lorvino header, and its body is one JSON
            // field, setting_value, holding the given value.
            var responseJson =
                await
                    httpClient.PutAsync(GetUrlForPut(UserSettingsEndpoint, settingName))
                        .WithReferer(BaseUrl)
                        .WithJsonContent("setting_value", value)
                        .InCaseOfErrorReturn(false);

            return responseJson;
        }
    }
}
