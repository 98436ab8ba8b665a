/*
 * Editor view model that hosts a browser page and relays JavaScript calls. It is both observable
 * and observer of JavascriptCall: calls pushed through OnNext, by ReloadEditor or by a displayed
 * dialog, go through an inner subject to every subscriber. BrowserUrl is filled once the display
 * state equals LorvinoLoadingDisplayState, if no URL is set yet. DisplayDialog subscribes this
 * model to a dialog of the same window that emits calls, and HideDialog or Dispose end that
 * subscription.
 */
using System;
using System.Reactive.Subjects;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.ViewModels
{
    public abstract class CefEditorViewModel : EditorViewModel, ICefEditorViewModel
    {
        /// <summary>
        /// All subscribers share this one subject. After OnCompleted or OnError has passed through
        /// it, later OnNext calls reach no one.
        /// </summary>
        private readonly Subject<JavascriptCall> javascriptCallObserver;
        /// <summary>
        /// Holds one dialog subscription at a time. The source dialog is kept beside it so
        /// HideDialog can tell which dialog owns it.
        /// </summary>
        private IDisposable dialogJsCallSubscription;
        private IDialogViewModelBase dialogJsCallSource;
        private string browserUrl;

        public CefEditorViewModel(
            IEditorClosingHandler editorClosingHandler,
            IDialogDisplayer dialogDisplayer,
            IViewManager viewManager,
            IConnectionHealthChecker connectionHealthChecker,
            IThumbnailImageCache thumbnailImageCache,
            IDialogStackViewModel dialogStackViewModel,
            ISchedulerHelper schedulerHelper)
            : base(editorClosingHandler, dialogDisplayer, viewManager, connectionHealthChecker, thumbnailImageCache, dialogStackViewModel, schedulerHelper)
        {
            this.javascriptCallObserver = new Subject<JavascriptCall>();
        }

        public string BrowserUrl
        {
            get
            {
                return this.browserUrl;
            }
            set
            {
                // String == compares values, so assigning an equal URL raises no notification.
                if (this.browserUrl == value)
                {
                    return;
                }

                this.browserUrl = value;

                NotifyOfPropertyChange(() => this.BrowserUrl);
            }
        }

        protected override void AfterEditorDisplayStateChanged()
        {
            base.AfterEditorDisplayStateChanged();

            this.UpdateBrowserUrlIfDisplayingLorvino();
        }

        public virtual void UpdateBrowserUrlIfDisplayingLorvino()
        {
            if (EditorDisplayState == LorvinoLoadingDisplayState
                && string.IsNullOrEmpty(BrowserUrl))
            {
                BrowserUrl = $"https://editor.example/{LorvinoDescriptor?.Lid}/edit/";
            }
        }

        public override void Dispose()
        {
            // Clearing the field after disposing means a second Dispose call does not touch the
            // subscription again.
            if (this.dialogJsCallSubscription != null)
            {
                this.dialogJsCallSubscription.Dispose();
                this.dialogJsCallSubscription = null;
            }
            base.Dispose();
        }
        
        public IDisposable Subscribe(IObserver<JavascriptCall> observer)
        {
            return this.javascriptCallObserver.Subscribe(observer);
        }

        /// <summary>
        /// OnCompleted and OnError are explicit interface members. Only OnNext is public and
        /// virtual, so subclasses can intercept each call.
        /// </summary>
        void IObserver<JavascriptCall>.OnCompleted()
        {
            this.javascriptCallObserver.OnCompleted();
        }

        void IObserver<JavascriptCall>.OnError(Exception error)
        {
            this.javascriptCallObserver.OnError(error);
        }

        public virtual void OnNext(JavascriptCall value)
        {
            this.javascriptCallObserver.OnNext(value);
        }

        public override void DisplayDialog(IDialogViewModelBase dialog)
        {
            // Returning before base.DisplayDialog means the dialog is neither shown nor
            // subscribed.
            if (this.OpeningMode == LorvinoOpeningMode.PdfExport)
            {
                // No need to display any dialog in case of PDF export
                return;
            }

            // Only dialogs whose ParentWindowId matches this window feed JavaScript calls into the
            // editor.
            if (dialog.ParentWindowId == this.WindowId)
            {
                var javascriptCallFeedbackProvider = dialog as IObservable<JavascriptCall>;
                if (javascriptCallFeedbackProvider != null)
                {
                    // Subscribing with this routes every call the dialog emits through OnNext to
                    // this model's own subscribers.
                    this.dialogJsCallSubscription = javascriptCallFeedbackProvider.Subscribe(this);
                    this.dialogJsCallSource = dialog;
                }
            }

            base.DisplayDialog(dialog);
        }

        protected override void HideDialog(IDialogViewModelBase dialog)
        {
            // Only hiding the dialog that owns the current feedback subscription ends it.
            if (this.dialogJsCallSubscription != null && ReferenceEquals(this.dialogJsCallSource, dialog))
            {
                this.dialogJsCallSubscription.Dispose();
                this.dialogJsCallSubscription = null;
                this.dialogJsCallSource = null;
            }
            base.HideDialog(dialog);
        }

        public override void ReloadEditor()
        {
            // The script goes through OnNext like any other call. location.replace loads
            // BrowserUrl in place of the current history entry.
            this.OnNext(new JavascriptCall { Code = $"window.location.replace('{BrowserUrl}');" });
        }
    }
}
