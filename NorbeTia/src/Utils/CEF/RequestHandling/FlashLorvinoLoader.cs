using System;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    /// <summary>
    /// Loads the editor for the open presentation: the editor page, which hands the editor object
    /// ("main", the one the view model's script calls address) the presentation id, the opening
    /// mode and its service tokens.
    /// </summary>
    public class FlashLorvinoLoader : BaseResourceLoaderWithUrlMapping, IFlashLorvinoLoader
    {
        private const string EditorPageFormat =
            "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><script src=\"/js/editor.js\"></script></head>" +
            "<body style=\"margin:0\"><object id=\"main\" type=\"application/x-shockwave-flash\" data=\"/bin/modules/editor-1.swf\" width=\"100%\" height=\"100%\">" +
            "<param name=\"flashvars\" value=\"{0}\"></object></body></html>";

        private readonly IDummyEditorTokenGenerator tokenGenerator;
        private LorvinoOpeningMode openingMode;

        public FlashLorvinoLoader(ICefRequestResponseFactory cefRequestResponseFactory, IDummyEditorTokenGenerator tokenGenerator)
            : base(cefRequestResponseFactory)
        {
            this.tokenGenerator = tokenGenerator;
        }

        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            return new UrlMappingBase[]
            {
                new RegexUrlActionMapping(@"^https:\/\/[^\/]+\/([^\/]+)\/edit\/$", LoadEditorPage)
            };
        }

        /// <summary>
        /// Read when the next editor page is served, so a mode set before the page loads applies to it.
        /// </summary>
        public void SetOpeningMode(LorvinoOpeningMode openingMode)
        {
            this.openingMode = openingMode;
        }

        private CefRequestResponse LoadEditorPage(CefRequest request, string[] groups)
        {
            var lid = groups[0];
            var flashVars = $"lid={Uri.EscapeDataString(lid)}&mode={openingMode.Description()}&tokens={Uri.EscapeDataString(tokenGenerator.GenerateAllTokensJson(lid))}";
            return string.Format(EditorPageFormat, flashVars).ToResponse(new CefRequestResponseDetails { MimeType = "text/html" });
        }
    }
}
