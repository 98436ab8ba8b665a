/*
 * Hosts a CEF browser for an editor view model of type T and rewires it on every DataContext
 * change. Each change first disposes the subscriptions made for the previous view model, then
 * casts the new DataContext to T. If the result is not null, OnViewModelChanged passes the
 * descriptor, the view model and the opening mode to the request handler, binds the browser URL
 * and asks the subclass to create the browser. It then subscribes to file-dialog requests, media
 * uploads, JavaScript calls and opening-mode changes, and keeps every subscription in the shared
 * list that Dispose empties.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Views;

namespace JalleRio.Windows.Desktop.UserControls
{
    public abstract class CefEditorViewBase<T> : CefLorvinoHostView<IEditorCefRequestHandler<T>>
            where T : class, ICefEditorViewModel
    {
        /// <summary>
        /// Holds the subscriptions tied to the current view model. The list is emptied on each
        /// DataContext change and in Dispose, and subclasses add to it through AddSubscription.
        /// </summary>
        protected readonly List<IDisposable> subscriptions;

        protected LorvinoWindowBase HostWindow { get; set; }

        protected T EditorViewModel { get; private set; }

        public CefEditorViewBase()
        {
            DataContextChanged += OnDataContextChanged;
            Loaded += OnLoaded;
            subscriptions = new List<IDisposable>();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The host window is looked up only while none is stored. If the control is not yet in
            // a window, or the window is not a LorvinoWindowBase, the lookup gives null and is
            // tried again on the next change.
            if (HostWindow == null)
            {
                HostWindow = Window.GetWindow(this) as LorvinoWindowBase;
            }

            // Old subscriptions are disposed before the switch, so events from the previous view
            // model no longer reach this view.
            subscriptions.DisposeAll();
            subscriptions.Clear();

            // A direct cast throws if the DataContext is of another type. A null DataContext only
            // clears the wiring and skips setup.
            EditorViewModel = (T)DataContext;
            if (EditorViewModel != null)
                OnViewModelChanged(EditorViewModel);
        }

        protected virtual void OnViewModelChanged(T editorViewModel)
        {
            // The request handler is filled before the browser is created, so it already knows the
            // descriptor, the view model and the mode when the browser starts issuing requests.
            RequestHandler.LorvinoDescriptor = editorViewModel.LorvinoDescriptor;
            RequestHandler.SetEditorViewModel(editorViewModel);
            RequestHandler.SetOpeningMode(editorViewModel.OpeningMode);
            // This subscription is added to subscriptions, so Dispose ends it.
            subscriptions.Add(RequestHandler.FileDialogRequested.Subscribe(ShowFileDialog));

            // The one-way binding makes the host follow later BrowserUrl changes on the view model
            // without re-running this setup.
            var browserUrlBinding = new Binding
            {
                Source = editorViewModel,
                Path = new PropertyPath(nameof(ICefEditorViewModel.BrowserUrl)),
                Mode = BindingMode.OneWay
            };

            LorvinoHost.SetBinding(LorvinoCefHost.BrowserUrlProperty, browserUrlBinding);
            LorvinoHost.LorvinoCefBrowser = CreateBrowser(editorViewModel);

            subscriptions.Add(editorViewModel.LorvinoDescriptor.LorvinoState.MediaUploaded
                                             .Subscribe(UpdateUploadedMediaEntityReference));

            subscriptions.Add(editorViewModel.LorvinoDescriptor.LorvinoState.MediaListUploaded
                                             .Subscribe(UpdateUploadedMediaEntityReferences));

            // JavaScript published by the view model runs in the current browser and is dropped
            // while no browser exists.
            subscriptions.Add(editorViewModel.Subscribe((JavascriptCall jsCall) => { ExecuteJavascript(jsCall.Code); }));

            subscriptions.Add(editorViewModel.OnPropertyChanges(x => x.OpeningMode).Subscribe(
                    RequestHandler.SetOpeningMode));
        }

        protected void ExecuteJavascript(string javascript)
        {
            LorvinoHost.LorvinoCefBrowser?.ExecuteJavaScript(javascript);
        }

        protected void ShowFileDialog(FileDialogInformation fileDialogInfo)
        {
            // The visibility flag is raised before the dialog opens and lowered each time
            // SelectedFilesStream emits a selection.
            EditorViewModel.IsFileDialogVisible = true;
            fileDialogInfo.SelectedFilesStream.Subscribe(_ => { EditorViewModel.IsFileDialogVisible = false; });
            LorvinoHost.LorvinoCefBrowser?.ShowFileDialog(fileDialogInfo);
        }

        protected abstract LorvinoCefWebBrowser CreateBrowser(T editorViewModel);

        protected abstract void UpdateUploadedMediaEntityReference(UploadMediaEntity uploadedMediaEntity);

        protected abstract void UpdateUploadedMediaEntityReferences(IDictionary<string, UploadMediaEntity> uploadedMediaEntities);

        /// <summary>
        /// Subscriptions are released before the view model is disposed, so no handler fires into a
        /// disposed model.
        /// </summary>
        public override void Dispose()
        {
            subscriptions.DisposeAll();
            subscriptions.Clear();
            (DataContext as T)?.Dispose();
            base.Dispose();
        }

        protected void AddSubscription(IDisposable subscription)
        {
            subscriptions.Add(subscription);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Focus moves to the browser only when the host window already holds keyboard focus.
            // It is deferred to ContextIdle so that it runs after the pending layout and render
            // work.
            if (HostWindow?.IsKeyboardFocusWithin == true)
                Dispatcher.BeginInvoke(new Action(() => LorvinoHost?.LorvinoCefBrowser?.Focus()),
                                       DispatcherPriority.ContextIdle);
        }

        public void FocusOnContent()
        {
            // The host element is focused first, then the browser is told to take focus inside
            // itself.
            LorvinoHost?.Focus();
            LorvinoHost?.LorvinoCefBrowser?.SetFocus();
        }
    }
}
