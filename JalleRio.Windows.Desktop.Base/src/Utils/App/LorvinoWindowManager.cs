/*
 * Extends the Caliburn window manager so that editor windows, modal dialogs and the main shell
 * each get their own kind of window, and keeps a thread-safe table of open child windows keyed by
 * window id. ShowWindow goes through the base CreateWindow, which calls the overridden
 * EnsureWindow to pick the window kind; the window is then registered, shown, put into full screen
 * if needed and brought to front. Registration and the Closed handler keep the table, the static
 * counter and the opened and closed streams in step. Lookups by id or Lid read that table, and
 * GetWindowById falls back to the main window captured when the shell view model is shown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils.UI;
using JalleRio.Windows.Desktop.Views.Dialogs;
using Application = System.Windows.Application;

namespace JalleRio.Windows.Desktop.Utils.App
{
    public abstract class LorvinoWindowManager : WindowManager, ILorvinoWindowManager
    {
        /// <summary>
        /// Shared by every manager instance; it goes up on each registration and down on each close
        /// of a tracked child window.
        /// </summary>
        public static int ChildWindowOpenedCount;
        private Window mainWindow;
        /// <summary>
        /// Keyed by each child window's Id; a window whose Id is already present replaces the
        /// earlier entry.
        /// </summary>
        private readonly ConcurrentDictionary<WindowId, IChildWindow> childWindows;
        private readonly Subject<WindowId> childWindowOpened;
        private readonly Subject<WindowId> childWindowClosed;
        private readonly Subject<Lid> editorCreationStarted;
        public Window MainWindow { get { return mainWindow; } }
        public IObservable<Lid> EditorCreationStarted { get { return editorCreationStarted; } }
        public IObservable<WindowId> ChildWindowOpened { get { return childWindowOpened; } }
        public IObservable<WindowId> ChildWindowClosed { get { return childWindowClosed; } }
        public bool IsAnyChildWindowOpened { get { return childWindows.Count > 0; } }
        public IEnumerable<WindowId> OpenedWindowIds { get { return childWindows.Keys; } }
        protected IEnumerable<IChildWindow> OpenedWindows { get { return childWindows.Values; } }

        /// <summary>
        /// Returns null for models that get no editor window, which lets EnsureWindow fall through
        /// to the dialog and default cases.
        /// </summary>
        protected abstract ILorvinoWindow CreateWindowForLorvino(object model, object view);

        public LorvinoWindowManager()
        {
            childWindows = new ConcurrentDictionary<WindowId, IChildWindow>();
            editorCreationStarted = new Subject<Lid>();
            childWindowOpened = new Subject<WindowId>();
            childWindowClosed = new Subject<WindowId>();
        }

        public void BringMainWindowToFront()
        {
            mainWindow?.RestoreAndActivate();
            mainWindow?.Focus();
        }

        public bool IsEditorOpened(Lid lid)
        {
            return childWindows.ContainsKey(WindowId.CreateLorvinoWindowId(lid));
        }

        public override void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            var editorVm = rootModel as IEditorViewModel;
            if (editorVm != null)
            {
                // Published before CreateWindow runs, so subscribers hear of the editor before its
                // window exists.
                editorCreationStarted.OnNext(editorVm.LorvinoDescriptor.Lid);
            }

            var window = CreateWindow(rootModel, false, context, settings);
            // Registering before Show means ChildWindowOpened fires while the window is still
            // hidden.
            var childWindow = SignalOpeningAndClosingIfChildWindow(window);
            window.Show();

            var lorvinoWindow = window as ILorvinoWindow;
            if (lorvinoWindow != null)
            {
                // Full screen is applied only after Show, and only for editor models started in
                // present mode.
                ShowLorvinoWindowInFullScreenIfNeeded(editorVm, lorvinoWindow);
            }

            childWindow?.BringToFront();
        }

        public virtual void ShowLorvinoWindowInFullScreenIfNeeded(IEditorViewModel editorViewModel, ILorvinoWindow lorvinoWindow)
        {
            if (editorViewModel != null && editorViewModel.IsStartedInPresentMode)
            {
                lorvinoWindow.ShowInFullScreen();
            }
        }

        /// <summary>
        /// Picks the window in a fixed order: an editor window if the subclass makes one, a
        /// ModalDialog for any dialog view model, else the base wrapper. A dialog view model gets a
        /// ModalDialog only when CreateWindowForLorvino returns null for it.
        /// </summary>
        protected override Window EnsureWindow(object model, object view, bool isDialog)
        {
            var lorvinoWindow = CreateWindowForLorvino(model, view);
            if (lorvinoWindow != null)
            {
                SetupLorvinoWindow(lorvinoWindow);
                return lorvinoWindow.Window;
            }

            if (model is IDialogViewModelBase)
            {
                return CreateWindowForModalDialog(model as IDialogViewModelBase, view);
            }

            var window = base.EnsureWindow(model, view, isDialog);
            if (window == null)
            {
                return null;
            }

            // Until a shell view model passes through here, mainWindow stays null and
            // BringMainWindowToFront does nothing.
            if (model is IMainShellViewModel)
            {
                mainWindow = window;
            }

            return window;
        }

        private void SetupLorvinoWindow(ILorvinoWindow lorvinoWindow)
        {
            var lorvinoWindowImpl = lorvinoWindow.Window;
            SetLorvinoWindowStartupLocation(lorvinoWindowImpl);
            // Sets the same marker that the base EnsureWindow puts on windows it builds itself.
            lorvinoWindowImpl.SetValue(View.IsGeneratedProperty, true);
        }

        public virtual IChildWindow SignalOpeningAndClosingIfChildWindow(Window window)
        {
            var childWindow = window as IChildWindow;
            if (childWindow != null)
            {
                var childWindowId = childWindow.Id;
                // The update delegate keeps the new window, so a reopened id points at the latest
                // one.
                childWindows.AddOrUpdate(childWindowId, childWindow, (s, w) => childWindow);
                childWindow.Closed += HandleChildWindowClosed;
                childWindowOpened.OnNext(childWindowId);
                ChildWindowOpenedCount++;
            }
            return childWindow;
        }

        public virtual void HandleChildWindowClosed(object sender, EventArgs e)
        {
            // Reverses the registration step by step: detaches this handler, drops the id from the
            // table, publishes it on ChildWindowClosed and lowers the counter.
            var childWindow = (IChildWindow)sender;
            var childWindowId = childWindow.Id;
            childWindow.Closed -= HandleChildWindowClosed;
            IChildWindow remove;
            childWindows.TryRemove(childWindowId, out remove);
            childWindowClosed.OnNext(childWindowId);
            ChildWindowOpenedCount--;
        }

        private void SetLorvinoWindowStartupLocation(Window window)
        {
            // Under acceptance tests, editor windows get a fixed 1000 by 700 size at the screen
            // origin, and equal min and max values stop resizing; otherwise the window keeps its
            // own startup settings.
            if (Application.Current.StartedByAcceptanceTest())
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = window.Top = 0;
                window.Width = 1000;
                window.Height = 700;
                window.MinWidth = window.MaxWidth = 1000;
                window.MinHeight = window.MaxHeight = 700;
            }
        }

        private Window CreateWindowForModalDialog(IDialogViewModelBase dialogVM, object dialogView)
        {
            var window = new ModalDialog { Content = dialogView };
            // An unknown parent id falls back to the main window, so the dialog is then owned by
            // the shell.
            var parentWindow = GetWindowById(dialogVM.ParentWindowId);
            window.Owner = parentWindow;
            // Closing is linked both ways: closing the window closes the view model, and the view
            // model's DialogClosed signal closes the window on the dispatcher thread, ignoring any
            // exception from Close.
            window.Closed += (s, e) => dialogVM.Close();
            // The view model gets the owner's rendered size, not its requested Width and Height.
            dialogVM.ParentWidth = parentWindow.ActualWidth;
            dialogVM.ParentHeight = parentWindow.ActualHeight;
            dialogVM.DialogClosed.ObserveOnDispatcher().Subscribe(_ =>
                                                                  {
                                                                      try
                                                                      {
                                                                          window.Close();
                                                                      }
                                                                      catch
                                                                      {
                                                                      }

                                                                  });

            window.SetValue(View.IsGeneratedProperty, true);
            return window;
        }

        public IChildWindow GetChildWindow(WindowId id)
        {
            IChildWindow window;
            // An invalid id returns null without a table lookup.
            if (id.IsValid() && childWindows.TryGetValue(id, out window))
            {
                return window;
            }
            return null;
        }

        public ILorvinoWindow GetLorvinoWindow(Lid lid)
        {
            IChildWindow window;
            if (lid.IsValid() && childWindows.TryGetValue(WindowId.CreateLorvinoWindowId(lid), out window))
            {
                // An entry that exists but is not an ILorvinoWindow also gives null.
                return window as ILorvinoWindow;
            }
            return null;
        }

        public Window GetWindowById(WindowId id)
        {
            // Unknown ids and entries that are not Window instances fall back to the main window,
            // which is null until the shell is shown.
            return GetChildWindow(id) as Window ?? mainWindow;
        }

        public void CloseAllNonMainWindows()
        {
            // Selects windows by type name containing "Lorvino" and ignores the tracking
            // dictionary. The list is evaluated lazily while windows close.
            var windows = Application.Current.Windows.OfType<Window>().Where(window => !ReferenceEquals(window, MainWindow) && window.GetType().FullName.Contains("Lorvino"));
            foreach (var window in windows)
            {
                window.CloseSafely();
            }
        }
    }
}
