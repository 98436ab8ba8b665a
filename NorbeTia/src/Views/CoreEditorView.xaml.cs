/*
 * Provides what the editor view base asks for. The browser host comes from the XAML, and
 * RequestHandler is shared by both the dispose manager and the CoreCefWebBrowser. Opening modes
 * published by the view model are forwarded to RequestHandler. For an uploaded media entity, it
 * picks a JavaScript function by media type and runs a call on document['main'] with the escaped
 * ObjectId, ResourceId and Url.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Desktop.UserControls;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.UI;
using NorbeTia.ViewModels.Interfaces;
using NorbeTia.Utils.Cef;
using Xilium.CefGlue.WindowsForms;

namespace NorbeTia.Views
{
    /// <summary>
    /// Interaction logic for CoreEditorView.xaml
    /// </summary>
    public partial class CoreEditorView
    {
        public CoreEditorView()
        {
            InitializeComponent();
        }

        [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Matching property names from xaml")]
        protected override LorvinoBrowserHost BrowserHost
        {
            // Returns the control with this name declared in the XAML.
            get { return LorvinoBrowserHost; }
        }

        protected override void OnViewModelChanged(ICoreEditorViewModel editorViewModel)
        {
            base.OnViewModelChanged(editorViewModel);

            // Each LorvinoOpeningMode the view model publishes is passed to
            // RequestHandler.SetOpeningMode, and the returned subscription is given to
            // AddSubscription.
            AddSubscription(editorViewModel.Subscribe<LorvinoOpeningMode>(RequestHandler.SetOpeningMode));
        }

        protected override LorvinoCefBrowserDisposeManager CreateBrowserDisposeManager(ISchedulerHelper schedulerHelper)
        {
            // Uses the same RequestHandler instance that CreateBrowser gives to the browser.
            return new LorvinoCefBrowserDisposeManager(RequestHandler, schedulerHelper);
        }

        protected override LorvinoCefWebBrowser CreateBrowser(ICoreEditorViewModel editorViewModel)
        {
            var dialogDisplayer = IoC.Get<IDialogDisplayer>();
            var logHelper = IoC.Get<IDiagnosticsLoggingHelper>();
            var jsonMessageProcessor = IoC.Get<ICefToNativeMessageProcessor>();

            // The dialog, logging and message services come from IoC, and the browser is keyed by
            // the Lid of the view model's descriptor. It fills its host with no padding.
            return new CoreCefWebBrowser(RequestHandler, jsonMessageProcessor, logHelper, dialogDisplayer, editorViewModel.LorvinoDescriptor.Lid)
            {
                Dock = DockStyle.Fill,
                Padding = new System.Windows.Forms.Padding(0)
            };
        }

        protected override void UpdateUploadedMediaEntityReferences(IDictionary<string, UploadMediaEntity> uploadedMediaEntities)
        {
            // Not used yet.
        }

        protected override void UpdateUploadedMediaEntityReference(UploadMediaEntity uploadedMediaEntity)
        {
            // Types with no matching function give null, so no JavaScript runs for them.
            var methodName = GetUpdateAssetJavascriptMethodName(uploadedMediaEntity.MediaType);
            if (methodName != null)
            {
                // Values go escaped between single quotes, e.g. ObjectId 7, ResourceId r1, Url u
                // gives document['main'].updateAudio('7','r1','u').
                var javascript = string.Format("document['main'].{0}('{1}','{2}','{3}');", methodName,
                     EscapeJavascriptString(uploadedMediaEntity.ObjectId), EscapeJavascriptString(uploadedMediaEntity.ResourceId),
                     EscapeJavascriptString(uploadedMediaEntity.Url));

                ExecuteJavascript(javascript);
            }
        }

        private static string EscapeJavascriptString(object value)
        {
            // Backslashes are doubled first so that the backslashes added by later replacements
            // are not doubled again. For example, a'b becomes a\'b. A null value becomes an empty
            // string through Convert.ToString. U+2028 and U+2029 are escaped because JavaScript
            // string literals can treat them as line breaks.
            return Convert.ToString(value)
                .Replace("\\", "\\\\")
                .Replace("'", "\\'")
                .Replace("\"", "\\\"")
                .Replace("\r", "\\r")
                .Replace("\n", "\\n")
                .Replace("\u2028", "\\u2028")
                .Replace("\u2029", "\\u2029");
        }

        private string GetUpdateAssetJavascriptMethodName(MediaType mediaType)
        {
            switch (mediaType)
            {
                // Images and videos share one page function, and each of the three functions is
                // called with the same three arguments.
                case MediaType.Image:
                case MediaType.Video:
                    return "updateImageOrVideo";
                case MediaType.Audio:
                    return "updateAudio";
                case MediaType.Logo:
                    return "updateLogo";
                default:
                    return null;
            }
        }
    }
}
