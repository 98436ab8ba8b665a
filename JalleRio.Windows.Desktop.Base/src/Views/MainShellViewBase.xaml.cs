/*
 * Base main window that restores its saved position and size while initializing. It saves them one
 * second after resizing stops and again on closing. Once loaded, it hooks the window procedure:
 * single-instance messages bring the window forward or pass a string to the view model, and system
 * setting changes reapply SetAlignment shortly after. The view model comes from DataContext, and
 * drag-over, drop and copied strings are all forwarded to it.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using MahApps.Metro.Controls;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Models;
using JalleRio.Windows.Desktop.Utils;
using JalleRio.Windows.Desktop.Utils.App;
using JalleRio.Windows.Desktop.Utils.UI;
using Caliburn.Micro;

namespace JalleRio.Windows.Desktop.Views
{
    public class MainShellViewBase : MetroWindow
    {
        const int WM_WININICHANGE = 0x001A;
        const int WM_DEVICECHANGE = 0x0219;
        const int WM_DISPLAYCHANGE = 0x007E;
        const int WM_THEMECHANGED = 0x031A;
        const int WM_SYSCOLORCHANGE = 0x0015;

        /// <summary>
        /// Set whenever DataContext changes, and null if it is not an IMainShellViewModel. The
        /// drag-and-drop and copy-data handlers expect it to be set.
        /// </summary>
        IMainShellViewModel mainShellViewModel;

        public MainShellViewBase()
        {
            Loaded += MainShellView_Loaded;
            MouseLeftButtonDown += MainShellViewBase_MouseLeftButtonDown;
            Initialized += MainShellView_OnInitialized;
            DataContextChanged += MainShellView_DataContextChanged;
            Closing += MainShellView_OnClosing;

            DragOver += MainWindow_DragOver;
            Drop += MainShellView_Drop;

            Icon = Application.Current.GetIcon();
        }

        private void MainShellView_Loaded(object sender, RoutedEventArgs e)
        {
            // The window handle exists by Loaded, so the message hook can be attached here.
            var source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);

            SetAlignment();

            if (Application.Current.BringToFrontAfterStart())
            {
                Activate();
            }
        }

        protected virtual void MainShellView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            mainShellViewModel = DataContext as IMainShellViewModel;
            if (mainShellViewModel != null)
            {
                mainShellViewModel.DisplayName = Application.Current.GetTitle();
            }
        }

        private void MainShellViewBase_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left click that reaches the window takes keyboard focus away from the focused
            // control and gives it to the window itself.
            if (IsKeyboardFocusWithin)
            {
                Keyboard.ClearFocus();
                Focus();
            }
        }

        /// <summary>
        /// Bounds are applied in Initialized, before the window is shown, to avoid a visible jump.
        /// Negative sizes are reported and not applied.
        /// </summary>
        private void MainShellView_OnInitialized(object sender, EventArgs e)
        {
            var settings = Application.Current.LoadWindowSettings();
            if (settings != null)
            {
                if (settings.Width < 0 || settings.Height < 0)
                {
                    IoC.Get<ICrashReporting>(null).ReportNegativeWidthAndHeight(settings.Width, settings.Height, this, "MainShellView_OnInitialized");
                }

                // Position and WindowState are applied even when the size is rejected below, and
                // WindowState is set last.
                var window = (Window)sender;
                window.Top = settings.Top;
                window.Left = settings.Left;
                if (settings.Width >= 0 && settings.Height >= 0)
                {
                    window.Height = settings.Height;
                    window.Width = settings.Width;
                }
                window.WindowState = settings.WindowState;
            }

            // Throttle waits for one second without size changes and passes on only the last
            // event, on a timer thread. ObserveOnDispatcher brings it back to the dispatcher of
            // the thread subscribing here before the window is saved.
            Observable.FromEventPattern<SizeChangedEventHandler, SizeChangedEventArgs>
                    (handler => new SizeChangedEventHandler(handler.Invoke),
                    h => SizeChanged += h,
                    h => SizeChanged -= h)
                .Throttle(TimeSpan.FromMilliseconds(1000))
                .DistinctUntilChanged()
                .Select(x => x.Sender as Window)
                .ObserveOnDispatcher()
                .Subscribe(window => Application.Current.SaveWindowSettings(window));
        }

        private void MainShellView_OnClosing(object sender, CancelEventArgs e)
        {
            Application.Current.SaveWindowSettings((Window)sender);
        }

        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == SingleInstance.WM_BRINGTOFRONT)
            {
                this.RestoreAndActivate();
            }

            else if (msg == SingleInstance.WM_COPYDATA)
            {
                // lParam points to a COPYDATASTRUCT holding the string.
                AcceptStringData(lParam);
            }
            else if (msg == WM_WININICHANGE || msg == WM_DEVICECHANGE || msg == WM_SYSCOLORCHANGE || msg == WM_DISPLAYCHANGE || msg == WM_THEMECHANGED)
            {
                // The timer will ensure it happens after the system is ready
                // after displaychange it may takes a couple of milliseconds for the system to update the UI
                // we need to wait until it settles
                Timer timer = null;
                // One-shot timer: it first runs after 2 ms, and a period of -1 ms means it never
                // repeats. The callback runs on a thread-pool thread and disposes the timer.
                timer = new Timer(_ =>
                {
                    SetAlignment();
                    timer.Dispose();
                }, null, TimeSpan.FromMilliseconds(2), TimeSpan.FromMilliseconds(-1));
            }
            // handled is never set, so every message still gets the default processing.
            return IntPtr.Zero;
        }

        private void AcceptStringData(IntPtr lParam)
        {
            try
            {
                var copyData = (SingleInstance.COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(SingleInstance.COPYDATASTRUCT));
                string stringData = copyData.lpData;
                // Null or empty strings are dropped. The async result is not awaited, and
                // marshalling errors are swallowed.
                if (!string.IsNullOrEmpty(stringData))
                {
                    mainShellViewModel.AcceptStringDataAsync(stringData);
                }
            }
            catch { } //ignore any exceptions while parsing the uri
        }

        public static void SetAlignment()
        {
            try
            {
                // MenuDropAlignment is true when menus open right-aligned. The private static
                // field WPF keeps it in is forced to false, so popups open left-aligned; if the
                // field is not found, nothing changes.
                if (SystemParameters.MenuDropAlignment)
                {
                    FieldInfo fieldInfo = typeof(SystemParameters).GetField("_menuDropAlignment", BindingFlags.NonPublic | BindingFlags.Static);
                    if (fieldInfo != null)
                    {
                        fieldInfo.SetValue(null, false);
                    }
                }
            }
            catch
            {
                // Empty on purpose
            }
        }

        private void MainWindow_DragOver(object sender, DragEventArgs e)
        {
            var dropEnabled = true;

            // Only file drops can be accepted, and only when the view model accepts at least one
            // of the names.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                var fileNames = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                dropEnabled = mainShellViewModel.IsAnyFileDroppableCurrently(fileNames);
            }
            else
            {
                dropEnabled = false;
            }

            // Allowed drags keep the effects the source offered; refused drags show no drop
            // effect.
            if (!dropEnabled)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        private void MainShellView_Drop(object sender, DragEventArgs e)
        {
            // Expects the data object to be a DataObject holding a file drop list.
            var realFilenames = ((DataObject)e.Data).GetFileDropList();
            mainShellViewModel.FilesDroppedAsync(realFilenames.AsEnumerable());
        }

    }
}
