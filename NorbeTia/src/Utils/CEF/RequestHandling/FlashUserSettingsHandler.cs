/*
 * Routes browser requests for user-settings URLs to the editor settings storage, so that the
 * embedded page can read every setting or switch a single boolean one. Reads return whatever the
 * storage yields, converted to a response. Writes take their details from posted form fields and
 * always answer with an empty JSON body. The handler keeps no state of its own beyond the storage
 * it receives in its constructor.
 */
using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Core.Interfaces;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    public class FlashUserSettingsHandler : BaseResourceLoaderWithUrlMapping, IFlashUserSettingsHandler
    {
        private readonly IEditorUserSettingsStorage editorUserSettingsStorage;

        public FlashUserSettingsHandler(ICefRequestResponseFactory cefRequestResponseFactory, IEditorUserSettingsStorage editorUserSettingsStorage)
            :base(cefRequestResponseFactory)
        {
            this.editorUserSettingsStorage = editorUserSettingsStorage;
        }

        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            // The set prefix comes first because any set URL also starts with the broader
            // usersettings prefix and would otherwise be sent to the read handler.
            return new UrlMappingBase[]
                       {
                           new StartsWithUrlTaskMapping("https://lorvino.com/api/usersettings/set", ChangeUserSettingAsync),
                           new StartsWithUrlTaskMapping("https://lorvino.com/api/usersettings/", GetUserSettingsAsync),
                       };
        }

        private async Task<CefRequestResponse> GetUserSettingsAsync(CefRequest request)
        {
            var userSettings = await editorUserSettingsStorage.GetUserSettingsAsync();
            return userSettings.ToResponse();
        }

        private async Task<CefRequestResponse> ChangeUserSettingAsync(CefRequest request)
        {
            // The fields come from the request body, so a request with no posted form gives an
            // empty collection and changes nothing.
            var formData = this.GetFormData(request.PostData);

            // Only boolean settings are handled; posted forms of any other type are ignored, yet
            // still get the same empty reply.
            if (formData.Count > 0 && formData["type"] == "boolean")
            {
                var name = formData["name"];
                // The field states whether to turn the setting off, so "1" stores false and any
                // other value, such as "0" or "", stores true.
                var value = formData["turn_off"] == "1" ? false : true;

                await editorUserSettingsStorage.ChangeUserSettingAsync(name, value, false);
            }

            // The reply is the same whether or not a setting was changed, so the page cannot tell
            // from it that the form was ignored.
            return GetEmptyJsonResponse();
        }
    }
}
