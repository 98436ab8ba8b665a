// Stand-in for the Caliburn.Micro library (3.x API), written from the project's callers: see README.md.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Caliburn.Micro
{
    /// <summary>
    /// Shows view models in windows.
    /// </summary>
    public interface IWindowManager
    {
        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);

        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    /// <summary>
    /// Locates the view of a model, binds it, puts it in a window (the view itself when it is one)
    /// and shows it; the model is activated with the window and closed with it, and its close guard
    /// is asked before the window closes. Settings are set as window properties by name.
    /// </summary>
    public class WindowManager : IWindowManager
    {
        public virtual bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            return CreateWindow(rootModel, true, context, settings).ShowDialog();
        }

        public virtual void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            CreateWindow(rootModel, false, context, settings).Show();
        }

        protected virtual Window CreateWindow(object rootModel, bool isDialog, object context, IDictionary<string, object> settings)
        {
            var view = ViewLocator.LocateForModel(rootModel, null, context);
            var window = EnsureWindow(rootModel, view, isDialog);
            ViewModelBinder.Bind(rootModel, view, context);
            if (window.DataContext == null)
            {
                window.DataContext = rootModel;
            }

            if (rootModel is IHaveDisplayName && window.ReadLocalValue(Window.TitleProperty) == DependencyProperty.UnsetValue)
            {
                window.SetBinding(Window.TitleProperty, nameof(IHaveDisplayName.DisplayName));
            }

            ApplySettings(window, settings);
            new WindowConductor(rootModel, window);
            return window;
        }

        /// <summary>
        /// A view that is no window is put in a new one sized to it; a dialog is owned by the
        /// active window and centred on it.
        /// </summary>
        protected virtual Window EnsureWindow(object model, object view, bool isDialog)
        {
            var window = view as Window;
            if (window == null)
            {
                window = new Window
                {
                    Content = view,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };
                window.SetValue(View.IsGeneratedProperty, true);
            }

            var owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != window);
            if (isDialog && owner != null && window.Owner == null)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            return window;
        }

        private static void ApplySettings(Window window, IDictionary<string, object> settings)
        {
            if (settings == null)
            {
                return;
            }

            foreach (var setting in settings)
            {
                var property = window.GetType().GetProperty(setting.Key);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(window, setting.Value, null);
                }
            }

            // A given position is kept rather than replaced by a centred one.
            if (settings.ContainsKey(nameof(Window.Left)) || settings.ContainsKey(nameof(Window.Top)))
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
            }
        }
    }

    /// <summary>
    /// Ties a model's life cycle to its window.
    /// </summary>
    internal sealed class WindowConductor
    {
        private readonly object model;
        private readonly Window window;
        private bool isClosingFromModel;
        private bool isCloseApproved;

        public WindowConductor(object model, Window window)
        {
            this.model = model;
            this.window = window;

            (model as IActivate)?.Activate();

            if (model is IDeactivate deactivatable)
            {
                window.Closed += OnWindowClosed;
                deactivatable.Deactivated += OnModelDeactivated;
            }

            if (model is IGuardClose)
            {
                window.Closing += OnWindowClosing;
            }
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            window.Closed -= OnWindowClosed;
            var deactivatable = (IDeactivate)model;
            deactivatable.Deactivated -= OnModelDeactivated;
            deactivatable.Deactivate(true);
        }

        private void OnModelDeactivated(object sender, DeactivationEventArgs e)
        {
            if (!e.WasClosed)
            {
                return;
            }

            ((IDeactivate)model).Deactivated -= OnModelDeactivated;
            window.Closed -= OnWindowClosed;
            isClosingFromModel = true;
            Execute.OnUIThread(window.Close);
        }

        /// <summary>
        /// The close guard answers at once or later; a later yes closes the window again.
        /// </summary>
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if (e.Cancel || isClosingFromModel)
            {
                return;
            }
            if (isCloseApproved)
            {
                isCloseApproved = false;
                return;
            }

            var isAnsweringInline = true;
            bool? inlineAnswer = null;
            ((IGuardClose)model).CanClose(canClose =>
            {
                if (isAnsweringInline)
                {
                    inlineAnswer = canClose;
                }
                else if (canClose)
                {
                    isCloseApproved = true;
                    Execute.OnUIThread(window.Close);
                }
            });
            isAnsweringInline = false;

            e.Cancel = inlineAnswer != true;
        }
    }

    /// <summary>
    /// Closes the window that shows a view.
    /// </summary>
    internal static class WindowCloser
    {
        /// <summary>
        /// False when the view is in no window. A modal window gets the dialog result, when there
        /// is one; any other window is simply closed.
        /// </summary>
        public static bool TryClose(object view, bool? dialogResult)
        {
            var window = view as Window ?? (view is DependencyObject element ? Window.GetWindow(element) : null);
            if (window == null)
            {
                return false;
            }

            if (dialogResult == null)
            {
                window.Close();
                return true;
            }

            try
            {
                window.DialogResult = dialogResult;
            }
            catch (InvalidOperationException)
            {
                // Only a window shown as a dialog takes a result.
                window.Close();
            }
            return true;
        }
    }
}
