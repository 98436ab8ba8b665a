/*
 * Extends the desktop window manager with editor lifecycle events and with tracking of the two
 * update windows. Child windows open and close through the overridden base hooks. When a window
 * hosts an editor view model, its presentation's Lid value is pushed to EditorOpened. On close,
 * EditorClosedArgs carrying the window id and the descriptor go to EditorClosed. EnsureWindow
 * remembers the window made for a download or updater view model and forgets it on close, so
 * CoreViewManager can activate an open one instead of opening a second.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using NorbeTia.Interfaces;
using NorbeTia.Views;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;

namespace NorbeTia.Utils.App
{
    public class CoreLorvinoWindowManager : JalleRio.Windows.Desktop.Utils.App.LorvinoWindowManager, ICoreLorvinoWindowManager, IEditorStatusMonitor
    {
        /// <summary>
        /// These are plain Rx subjects, so a subscriber only sees editors opened or closed after it
        /// subscribes.
        /// </summary>
        private readonly Subject<string> editorOpened = new Subject<string>();
        private readonly Subject<EditorClosedArgs> editorClosed = new Subject<EditorClosedArgs>();
        /// <summary>
        /// Each of these fields is null while no such window is open. EnsureWindow sets it, and its
        /// Closed handler clears it.
        /// </summary>
        private Window updaterWindow;
        private Window downloadUpdateWindow;

        /// <summary>
        /// The editor windows among the tracked child windows, by the Lid value of their
        /// presentation.
        /// </summary>
        IObservable<string> IEditorStatusMonitor.EditorCreationStarted => EditorCreationStarted.Select(lid => lid.Value);

        public IObservable<string> EditorOpened => editorOpened;

        public IObservable<EditorClosedArgs> EditorClosed => editorClosed;

        /// <summary>
        /// Only windows hosting an editor view model count; other child windows are ignored.
        /// </summary>
        public bool IsAnyEditorOpened => OpenedWindows.OfType<ILorvinoWindow>().Any(window => window.EditorViewModel != null);

        public override IChildWindow SignalOpeningAndClosingIfChildWindow(Window window)
        {
            // The opened event is raised only after the base call has returned, and only for
            // windows that host an editor.
            var childWindow = base.SignalOpeningAndClosingIfChildWindow(window);
            var editor = (childWindow as ILorvinoWindow)?.EditorViewModel;
            if (editor != null)
            {
                editorOpened.OnNext(editor.LorvinoDescriptor.Lid.Value);
            }

            return childWindow;
        }

        public override void HandleChildWindowClosed(object sender, EventArgs e)
        {
            base.HandleChildWindowClosed(sender, e);
            // The closed event also fires only after the base handler has run.
            var editor = (sender as ILorvinoWindow)?.EditorViewModel;
            if (editor != null)
            {
                // The sender is cast to IChildWindow to read its Id, so an editor window must
                // implement that interface as well.
                editorClosed.OnNext(new EditorClosedArgs(((IChildWindow)sender).Id.Value, editor.LorvinoDescriptor));
            }
        }

        public Window GetDownloadUpdateWindow() => downloadUpdateWindow;

        public Window GetUpdaterWindow() => updaterWindow;

        protected override ILorvinoWindow CreateWindowForLorvino(object model, object view)
        {
            // This override gives a window only to models that are ILorvinoViewModel; every other
            // model gets null.
            if (model is ILorvinoViewModel lorvinoViewModel)
            {
                return new CoreLorvinoWindow(lorvinoViewModel)
                {
                    Content = view,
                };
            }

            return null;
        }

        protected override Window EnsureWindow(object model, object view, bool isDialog)
        {
            var window = base.EnsureWindow(model, view, isDialog);

            // The two checks are independent, so a model implementing both interfaces would be
            // stored in both fields.
            if (model is IDownloadUpdaterViewModel)
            {
                downloadUpdateWindow = window;
                window.Closed += DownloadUpdateWindowClosed;
            }

            if (model is IUpdateViewModel)
            {
                updaterWindow = window;
                window.Closed += UpdaterWindowClosed;
            }

            return window;
        }

        private void DownloadUpdateWindowClosed(object sender, EventArgs e)
        {
            // Unsubscribing and clearing the field make GetDownloadUpdateWindow return null, so
            // the next request opens a new window instead of activating a closed one.
            downloadUpdateWindow.Closed -= DownloadUpdateWindowClosed;
            downloadUpdateWindow = null;
        }

        private void UpdaterWindowClosed(object sender, EventArgs e)
        {
            updaterWindow.Closed -= UpdaterWindowClosed;
            updaterWindow = null;
        }
    }
}
