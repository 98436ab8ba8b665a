/*
 * Base WPF control that hosts a CEF browser editor for a view model of type T. Each DataContext
 * change disposes the previous subscriptions and wires the request handler to the new view model.
 * It then binds BrowserUrl onto the browser host, creates a new browser, and subscribes to media
 * uploads, JavaScript calls and OpeningMode changes. Every subscription goes into one list, which
 * is ended on the next DataContext change or on Dispose. Dispose runs when the host window closes,
 * and the browser teardown is handed to a dispose manager as a callback.
 */
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Views;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace JalleRio.Windows.Desktop.UserControls
{
    public abstract class EditorViewBase<T> : UserControl, IDisposable where T : class, ICefEditorViewModel
    {
        private LorvinoWindowBase hostWindow;
        /// <summary>
        /// Holds every disposable tied to the current view model; derived classes add to it through
        /// AddSubscription.
        /// </summary>
        protected readonly List<IDisposable> subscriptions;
        private LorvinoCefBrowserDisposeManager lorvinoCefBrowserDisposeManager;

        protected abstract LorvinoBrowserHost BrowserHost { get; }

        protected IEditorCefRequestHandler<T> RequestHandler { get; private set; }

        protected LorvinoWindowBase HostWindow
        {
            get { return hostWindow; }
        }

        protected T EditorViewModel { get; private set; }

        protected abstract LorvinoCefBrowserDisposeManager CreateBrowserDisposeManager(
            ISchedulerHelper schedulerHelper);

        protected abstract LorvinoCefWebBrowser CreateBrowser(T editorViewModel);

        protected abstract void UpdateUploadedMediaEntityReference(UploadMediaEntity uploadedMediaEntity);

        protected abstract void UpdateUploadedMediaEntityReferences(
            IDictionary<string, UploadMediaEntity> uploadedMediaEntities);

        public EditorViewBase()
        {
            DataContextChanged += OnDataContextChanged;
            Loaded += OnLoaded;
            subscriptions = new List<IDisposable>();
            RequestHandler = IoC.Get<IEditorCefRequestHandler<T>>();
            // This abstract method is called from the base constructor, so the derived override
            // runs before the derived constructor body and must not rely on anything that body
            // sets.
            lorvinoCefBrowserDisposeManager = CreateBrowserDisposeManager(IoC.Get<ISchedulerHelper>());
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The host window is looked up once; if the control is not in a window yet, GetWindow
            // returns null and the lookup is retried on the next DataContext change.
            if (hostWindow == null)
            {
                hostWindow = Window.GetWindow(this) as LorvinoWindowBase;
                if (hostWindow != null)
                {
                    hostWindow.Closed += Dispose;
                }
            }

            // Ending the old subscriptions first stops the previous view model's streams from
            // calling into this control after the switch.
            subscriptions.DisposeAll();
            subscriptions.Clear();

            // The direct cast requires DataContext to be null or a T; a null context leaves the
            // control unwired.
            EditorViewModel = (T) DataContext;
            if (EditorViewModel == null) return;
            OnViewModelChanged(EditorViewModel);
        }

        protected virtual void OnViewModelChanged(T editorViewModel)
        {
            // The handler receives the descriptor, view model and opening mode before the file
            // dialog stream is subscribed.
            RequestHandler.LorvinoDescriptor = editorViewModel.LorvinoDescriptor;
            RequestHandler.SetEditorViewModel(editorViewModel);
            RequestHandler.SetOpeningMode(editorViewModel.OpeningMode);

            // This subscription is added to the list, so Dispose ends it.
            subscriptions.Add(RequestHandler.FileDialogRequested.Subscribe(this.ShowFileDialog));

            var browserUrlBinding = new Binding
            {
                Source = editorViewModel,
                Path = new PropertyPath(nameof(ICefEditorViewModel.BrowserUrl)),
                Mode = BindingMode.OneWay
            };

            // The binding is set before the browser is created, so when the browser is assigned,
            // the host's setter already finds the view model's URL and navigates to it.
            BrowserHost.SetBinding(LorvinoBrowserHost.BrowserUrlProperty, browserUrlBinding);
            BrowserHost.LorvinoCefBrowser = CreateBrowser(editorViewModel);


            subscriptions.Add(
                editorViewModel.LorvinoDescriptor.LorvinoState.MediaUploaded.Subscribe(
                    UpdateUploadedMediaEntityReference));
            subscriptions.Add(
                editorViewModel.LorvinoDescriptor.LorvinoState.MediaListUploaded.Subscribe(
                    UpdateUploadedMediaEntityReferences));
            // The view model itself is an observable of JavaScript calls; each call's Code is run
            // in the attached browser.
            subscriptions.Add(editorViewModel.Subscribe(jsCall => ExecuteJavascript(jsCall.Code)));
            // Later OpeningMode changes are forwarded to the handler, on top of the initial value
            // set above.
            subscriptions.Add(
                editorViewModel.OnPropertyChanges(x => x.OpeningMode).Subscribe(RequestHandler.SetOpeningMode));
        }

        /// <summary>
        /// Scripts are dropped without error while no browser is attached.
        /// </summary>
        protected void ExecuteJavascript(string javascript)
        {
            var browser = BrowserHost.LorvinoCefBrowser;
            if (browser == null) return;

            browser.ExecuteJavaScript(javascript);
        }

        protected void ShowFileDialog(FileDialogInformation fileDialogInfo)
        {
            // The flag is set before the dialog opens and cleared when SelectedFilesStream emits
            // its first value; if no browser is attached, the dialog is not shown and the flag
            // stays true until that stream emits.
            EditorViewModel.IsFileDialogVisible = true;

            fileDialogInfo.SelectedFilesStream.Subscribe(_ =>
            {
                EditorViewModel.IsFileDialogVisible = false;
            });

            var browser = BrowserHost.LorvinoCefBrowser;
            if (browser == null) return;

            browser.ShowFileDialog(fileDialogInfo);
        }

        /// <summary>
        /// Handler for the host window's Closed event; it unhooks itself before disposing so the
        /// window no longer references this control.
        /// </summary>
        private void Dispose(object sender, EventArgs e)
        {
            if (hostWindow != null)
            {
                hostWindow.Closed -= Dispose;
            }

            Dispose();
        }

        #region IDisposable Members

        /// <summary>
        /// Ends the subscriptions, disposes the current view model, then gives
        /// DisposeAndClearReferences to the dispose manager, which decides when the browser is torn
        /// down.
        /// </summary>
        public void Dispose()
        {
            subscriptions.DisposeAll();
            subscriptions.Clear();

            (DataContext as T)?.Dispose();

            lorvinoCefBrowserDisposeManager.StartDisposing(DisposeAndClearReferences);
        }

        /// <summary>
        /// Disposes the host and its browser, then drops this control's references to the browser,
        /// handler and dispose manager.
        /// </summary>
        private void DisposeAndClearReferences()
        {
            BrowserHost.Dispose();
            BrowserHost.LorvinoCefBrowser = null;

            RequestHandler = null;
            lorvinoCefBrowserDisposeManager = null;
        }

        #endregion

        /// <summary>
        /// Lets derived classes register disposables that share the lifetime of the current view
        /// model.
        /// </summary>
        protected void AddSubscription(IDisposable subscription)
        {
            subscriptions.Add(subscription);
        }

        /// <summary>
        /// Focus moves to the browser only if the host window already has keyboard focus, and the
        /// call is queued at ContextIdle priority so it runs after pending layout and rendering
        /// work.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (hostWindow?.IsKeyboardFocusWithin ?? false)
            {
                this.Dispatcher.BeginInvoke(
                    (Action) (() => { BrowserHost?.LorvinoCefBrowser?.Focus(); }),
                    DispatcherPriority.ContextIdle, null);
            }
        }
    }
}
