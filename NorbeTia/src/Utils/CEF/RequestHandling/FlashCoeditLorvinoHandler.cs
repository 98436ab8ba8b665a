/*
 * Answers requests from the co-editing editor page in the embedded browser by mapping fixed URLs
 * to local actions. The page loads a generated script of translated sidebar strings and reports
 * going offline and the user's conflict choices by requesting interop_service addresses. Each
 * action returns an empty response at once and leaves slow work running in the background. The
 * editor view model is shared state supplied through SetLorvinoViewModel after construction, and
 * the offline, discard and copy-opening paths all call into it.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using Caliburn.Micro;
using NorbeTia.Interfaces;
using NorbeTia.ViewModels.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    /// <summary>
    /// Handling cef requests from the flash coedit editor.
    /// </summary>
    public class FlashCoeditLorvinoHandler : BaseResourceLoaderWithUrlMapping, IFlashCoeditLorvinoHandler
    {
        private readonly ITranslationManager translationManager;
        private readonly IStructuredLogging structuredLogging;
        private readonly ILorvinoOpener lorvinoOpener;
        private readonly ICoreConflictResolver conflictResolver;
        private readonly ILorvinoCopier lorvinoCopier;

        /// <summary>
        /// Null until SetLorvinoViewModel is called, so that call must come before any offline,
        /// discard or copy request is handled.
        /// </summary>
        private ICoreEditorViewModel editorViewModel;

        public FlashCoeditLorvinoHandler(ICefRequestResponseFactory cefRequestResponseFactory, ITranslationManager translationManager, IStructuredLogging structuredLogging, ILorvinoOpener lorvinoOpener, ICoreConflictResolver conflictResolver, ILorvinoCopier lorvinoCopier)
            : base(cefRequestResponseFactory)
        {
            this.translationManager = translationManager;
            this.structuredLogging = structuredLogging;
            this.lorvinoOpener = lorvinoOpener;
            this.conflictResolver = conflictResolver;
            this.lorvinoCopier = lorvinoCopier;
        }

        public void SetLorvinoViewModel(ICoreEditorViewModel viewModel)
        {
            this.editorViewModel = viewModel;
        }

        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            return new UrlMappingBase[]
            {
                new RegexUrlActionMapping(@"^https:\/\/lorvino\.com\/[^\/]+\/edit\/sidebari18n\.js$", this.LoadLocalization),
                new StartsWithUrlActionMapping("https://interop_service/collab_connection_online/", this.EditorWentOnline),
                new StartsWithUrlActionMapping("https://interop_service/collab_connection_offline/", this.EditorWentOffline),
                new ExactUrlActionMapping("https://interop_service/save_a_copy/", this.MakeACopyAndOpenIt), 
                new ExactUrlActionMapping("https://interop_service/keep_my_version/", this.MakeACopyDownloadChangesAndOpenCopy),
                new ExactUrlActionMapping("https://interop_service/discard_my_changes/", this.DiscardMyChanges),
            };
        }

        #region UrlMappingActions

        /// <summary>
        /// Builds a JavaScript script that fills a global sidebari18n array keyed by string id. The
        /// request and the matched groups are not used.
        /// </summary>
        private CefRequestResponse LoadLocalization(CefRequest ignored, string[] matchedGroups)
        {
            var sb = new StringBuilder();
            
            sb.AppendLine("var sidebari18n = [];");

            foreach (var stringId in LocalizedStringIds)
            {
                // Single quotes are escaped because each value is placed inside a single-quoted
                // JavaScript literal. For example, a translation Don't save becomes
                // sidebari18n['CoeditEditorSidebarOfflineTitle'] = 'Don\'t save';.
                var translation = translationManager.GetTranslation(stringId).Replace("'", @"\'");
                sb.AppendLine(string.Format("sidebari18n['{0}'] = '{1}';", stringId, translation));
            }

            return sb.ToString().ToResponse();
        }

        private CefRequestResponse EditorWentOnline(CefRequest request)
        {
            return this.GetEmptyResponse();
        }

        private CefRequestResponse EditorWentOffline(CefRequest request)
        {
            Int32 numberOfPostData;
            // If the body is not a number, TryParse leaves 0. A body of 1, or any non-numeric
            // text, therefore does nothing, and only a value of 2 or more saves and shows the
            // offline sidebar.
            Int32.TryParse(this.GetPostDataContentAsString(request.PostData), out numberOfPostData);
            if (numberOfPostData > 1) // If there is more data than only the counter
            {
                this.editorViewModel.SaveLorvinoIfNeeded();
                this.editorViewModel.ShowCoeditOfflineSidebar();
            }

            return this.GetEmptyResponse();
        }

        private CefRequestResponse MakeACopyAndOpenIt(CefRequest arg)
        {
            // The copy task is not awaited, so the page gets its response immediately while
            // copying, logging and reopening continue in the background.
            MakeACopyOfCoeditLorvinoAndOpenItAsync().Forget();
            return this.GetEmptyResponse();
        }

        private CefRequestResponse MakeACopyDownloadChangesAndOpenCopy(CefRequest arg)
        {
            MakeACopyDownloadChangesAndOpenCopyAsync().Forget();
            return this.GetEmptyResponse();
        }

        private CefRequestResponse DiscardMyChanges(CefRequest arg)
        {
            // The discard runs through PerformActionWithDelay 333 ms after this request returns,
            // and its task is not awaited either.
            this.PerformActionWithDelay(() => editorViewModel.DiscardLocalChangesOfCoeditLorvinoAsync().Forget(), 333);
            return this.GetEmptyResponse();
        }

        #endregion

        #region Coedit Editor Conflicts Helpers

        /// <summary>
        /// Logs the start, waits for a synced copy of the current document, and logs completion. It
        /// then passes the result to OpenCopiedLorvinoIfAny, which does nothing if the copier
        /// returned null.
        /// </summary>
        public virtual async Task MakeACopyOfCoeditLorvinoAndOpenItAsync()
        {
            structuredLogging.Create(ActionLogFieldValues.MakeOfflineCopyAndOpenIt, ObjectLogFieldValues.CoeditSidebar, TriggerLogFieldValues.User).WithLorvinoIds(this.LorvinoDescriptor).Log();

            var copyOfCoeditLorvino = await lorvinoCopier.MakeASyncedCopyAsync(this.LorvinoDescriptor);

            structuredLogging.Create(ActionLogFieldValues.FinishMakeOfflineCopy, ObjectLogFieldValues.CoeditSidebar, TriggerLogFieldValues.User).WithLorvinoIds(this.LorvinoDescriptor).Log();

            OpenCopiedLorvinoIfAny(copyOfCoeditLorvino);
        }

        /// <summary>
        /// Follows the same sequence, except the copy comes from the conflict resolver's keep-both
        /// step.
        /// </summary>
        public virtual async Task MakeACopyDownloadChangesAndOpenCopyAsync()
        {
            structuredLogging.Create(ActionLogFieldValues.MakeConflictCopyAndOpenIt, ObjectLogFieldValues.CoeditSidebar, TriggerLogFieldValues.User).WithLorvinoIds(this.LorvinoDescriptor).Log();

            var copyOfCoeditLorvino = await conflictResolver.KeepBothAndReturnWithCopy(this.LorvinoDescriptor);

            structuredLogging.Create(ActionLogFieldValues.FinishMakeOfflineCopy, ObjectLogFieldValues.CoeditSidebar, TriggerLogFieldValues.User).WithLorvinoIds(this.LorvinoDescriptor).Log();

            OpenCopiedLorvinoIfAny(copyOfCoeditLorvino);
        }

        /// <summary>
        /// A null descriptor means no copy exists, and nothing happens. Otherwise the work is
        /// queued to the UI thread, where the current editor view model is closed through IClose
        /// before the copy is opened.
        /// </summary>
        public virtual void OpenCopiedLorvinoIfAny(JalleRio.Windows.Core.Models.Lorvino.LorvinoDescriptor copyOfCoeditLorvino)
        {
            if (copyOfCoeditLorvino != null)
            {
                ExecuteOnUIThreadAsync(() =>
                {
                    var editor = editorViewModel as IClose;
                    editor.TryClose();
                    lorvinoOpener.OpenLorvinoDescriptor(copyOfCoeditLorvino);
                });
            }
        }

        #endregion

        #region helpers

        /// <summary>
        /// These 15 ids are written into the sidebar script. Each id serves as both the array key
        /// and the translation lookup key.
        /// </summary>
        private static readonly String[] LocalizedStringIds =
        {
            "CoeditEditorSidebarOfflineTitle",
            "CoeditEditorSidebarOfflineSubtitle",
            "CoeditEditorSidebarOfflineMessage1",
            "CoeditEditorSidebarOfflineMessage2",
            "CoeditEditorSidebarOfflineSaveACopyButtonTitle",
            "CoeditEditorSidebarOfflineSaveACopyButtonSubtitle",
            "CoeditEditorSidebarOfflineContinueButtonTitle",
            "CoeditEditorSidebarConflictTitle",
            "CoeditEditorSidebarConflictMessage1",
            "CoeditEditorSidebarConflictKeepMyVersionButtonTitle",
            "CoeditEditorSidebarConflictKeepMyVersionButtonSubtitle",
            "CoeditEditorSidebarConflictMessage2",
            "CoeditEditorSidebarConflictDiscardButtonTitle",
            "CoeditEditorSidebarConflictDiscardButtonSubtitle",
            "CoeditEditorSidebarConflictMessage3"
        };

        /// <summary>
        /// Starts a one-shot Rx timer that runs the action when it fires, on the timer's scheduler
        /// rather than the caller's thread. The subscription is not kept, so the action cannot be
        /// cancelled here.
        /// </summary>
        public virtual void PerformActionWithDelay(Action action, int delayInMs)
        {
            Observable.Timer(TimeSpan.FromMilliseconds(delayInMs))
                .Subscribe(_ => { action(); });
        }

        #endregion
    }
}
