/*
 * Answers requests that a hosted page sends to fixed interop_service URLs. Each exact URL in the
 * table from CreateOrderedUrlMappings is paired with a handler that turns the CefRequest into a
 * CefRequestResponse. Handlers serve an embedded policy file, open a checked URL externally,
 * decode a binary upload and save it through a save dialog, or pass share, present and reload
 * actions to the rest of the app. The share, present and reload handlers use the inherited
 * LorvinoDescriptor, and dialog work is queued to the UI thread so the request returns at once.
 */
using JalleRio.Windows.Core.Models.Platform;
using NorbeTia.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using Caliburn.Micro;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Common.Interfaces;
using System;
using System.Text;
using System.Diagnostics;
using Xilium.CefGlue;

using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Common.Interfaces.IO;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    public class FlashInteropServiceHandler : BaseResourceLoaderWithUrlMapping, IFlashInteropServiceHandler
    {
        readonly ICoreDialogDisplayer dialogDisplayer;
        readonly IViewManager viewManager;
        readonly IFileManager fileManager;
        readonly ITranslationManager translationManager;
        readonly IEmbeddedResourceManager embeddedResourceManager;
        readonly ILorvinoShareFunctionality lorvinoShareFunctionality;

        public FlashInteropServiceHandler(
            ICefRequestResponseFactory cefRequestResponseFactory,
            ICoreDialogDisplayer dialogDisplayer,
            IViewManager viewManager,
            IFileManager fileManager,
            ITranslationManager translationManager,
            IEmbeddedResourceManager embeddedResourceManager,
            ILorvinoShareFunctionality lorvinoShareFunctionality
        ) : base(cefRequestResponseFactory)
        {
            this.dialogDisplayer = dialogDisplayer;
            this.viewManager = viewManager;
            this.fileManager = fileManager;
            this.translationManager = translationManager;
            this.embeddedResourceManager = embeddedResourceManager;
            this.lorvinoShareFunctionality = lorvinoShareFunctionality;
        }

        /// <summary>
        /// Pairs each interop URL, trailing slash included, with the handler that answers it.
        /// </summary>
        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            return new UrlMappingBase[]
            {

                new ExactUrlActionMapping("https://interop_service/crossdomain.xml",
                    LoadCrossDomainXml),

                new ExactUrlActionMapping("https://interop_service/simple_share/collab/",
                    ShowShareDialogOnCollab),

                new ExactUrlActionMapping("https://interop_service/simple_share/",
                    ShowShareDialog),

                new ExactUrlActionMapping("https://interop_service/present/",
                    ShowPresentDialog),

                new ExactUrlActionMapping("https://interop_service/file_browse_and_save/",
                    SaveFileWithDialog),

                new ExactUrlActionMapping("https://interop_service/lorvino_reload/",
                    HandleLorvinoReload),

                new ExactUrlActionMapping("https://interop_service/open_url_in_browser/",
                    OpenUrl)
            };
        }

        CefRequestResponse LoadCrossDomainXml(CefRequest request)
        {
            // Ignores the request and serves the same embedded dummy crossdomain.xml each time,
            // the cross-domain policy file Flash looks up.
            return embeddedResourceManager.ReadResourceFile("Assets.Editor.flash.crossdomain.dummy.external.xml").ToResponse();
        }

        private CefRequestResponse OpenUrl(CefRequest request)
        {
            var formData = GetFormData(request.PostData);
            var url = formData["url"];

            // Only absolute http, https or mailto URLs reach Process.Start, so file paths and
            // other schemes are never launched; launch failures are swallowed.
            if (url != null && IsBrowsableUrl(url))
            {
                try
                {
                    Process.Start(url);
                }
                catch
                {
                }
            }

            // The page always gets an empty JSON response, whether or not anything was opened.
            return GetEmptyJsonResponse();
        }

        /// <summary>
        /// For example, an absolute https URL passes, while a relative path or a URL with the file
        /// scheme fails.
        /// </summary>
        private static bool IsBrowsableUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeMailto);
        }

        private CefRequestResponse SaveFileWithDialog(CefRequest request)
        {
            try
            {
                // The body is packed as a two-byte filename length, the UTF-8 filename, a two-byte
                // format length, the UTF-8 format, then the raw file content to the end.
                var post = request.PostData.GetPostDataContent();

                // Lengths are big-endian, so bytes 0x01 0x02 give 258.
                var filenameLength = (post[0] << 8) | post[1];
                var formatLength = (post[2 + filenameLength] << 8) | post[2 + filenameLength + 1];

                var filenameBytes = new byte[filenameLength];
                Buffer.BlockCopy(post, 2, filenameBytes, 0, filenameLength);

                // Example: a filename length of 5 puts the format length at bytes 7 and 8; with a
                // format length of 3 the format fills bytes 9 to 11 and the content runs from byte
                // 12 to the end.
                int formatStart = 2 + filenameLength + 2;
                var formatBytes = new byte[formatLength];
                Buffer.BlockCopy(post, formatStart, formatBytes, 0, formatLength);

                var filename = Encoding.UTF8.GetString(filenameBytes);
                var format = Encoding.UTF8.GetString(formatBytes);

                var content = formatStart + formatLength;
                var contentBytes = new byte[post.Length - content];
                Buffer.BlockCopy(post, content, contentBytes, 0, contentBytes.Length);

                return SaveFile(filename, format, contentBytes);
            }
            catch
            {
                // A short or malformed buffer throws inside the block, as does any failure in
                // SaveFile, and all of these become an empty response instead of an error.
                return GetEmptyResponse();
            }
        }

        private CefRequestResponse SaveFile(string filename, string filter, byte[] data)
        {
            // The posted format is turned into a translated filter for the save dialog, and the
            // posted filename is offered as the default name.
            var locFilter = translationManager.GetTranslatedFileExtensionFilter(filter);
            var filenameToSave = viewManager.PromptUserFileSaveSelection(WindowId.CreateLorvinoWindowId(LorvinoDescriptor.Lid), locFilter, filename);
            // A null path means the user cancelled, which is reported to the page as a cancel
            // action and nothing is written.
            if (filenameToSave == null)
            {
                return @"{""action"": ""cancel""}".ToResponse();
            }

            var result = fileManager.WriteFile(filenameToSave, data);

            // Doubled braces escape string.Format, and lowercasing turns a Boolean result into
            // JSON true or false.
            return string.Format(@"{{""action"": ""save"", ""success"": {0}}}", result.ToString().ToLower()).ToResponse();
        }

        private CefRequestResponse ShowShareDialogOnCollab(CefRequest arg)
        {
            // The share dialog is queued on the UI thread, so the request is answered immediately
            // without waiting for the dialog.
            Execute.OnUIThreadAsync(() => lorvinoShareFunctionality.ShareLorvinoInEditor(LorvinoDescriptor, ShareSection.Collab));
            return GetEmptyResponse();
        }

        private CefRequestResponse ShowShareDialog(CefRequest arg)
        {
            Execute.OnUIThreadAsync(() => lorvinoShareFunctionality.ShareLorvinoInEditor(LorvinoDescriptor, ShareSection.Share));
            return GetEmptyResponse();
        }

        private CefRequestResponse ShowPresentDialog(CefRequest arg)
        {
            // The false argument is passed through to the present dialog unchanged, and the
            // request again returns before the dialog opens.
            Execute.OnUIThreadAsync(() => dialogDisplayer.ShowPresentDialogInEditor(LorvinoDescriptor, false));
            return GetEmptyResponse();
        }

        CefRequestResponse HandleLorvinoReload(CefRequest request)
        {
            // Without a descriptor there is nothing to signal, so the request only gets an empty
            // response.
            if (LorvinoDescriptor != null)
            {
                // Subscribers to LorvinoReloadNeeded perform the reload; this only signals it.
                LorvinoDescriptor.LorvinoState.LorvinoReloadNeeded.OnNext(System.Reactive.Unit.Default);
            }
            return GetEmptyResponse();
        }
    }
}
