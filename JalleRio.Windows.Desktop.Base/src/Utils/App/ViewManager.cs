/*
 * Opens editor windows, file and folder pickers, and dialogs relative to a parent window found
 * through the window manager. Editor windows are reused per Lid: an open one is brought to front,
 * otherwise a new editor view model is built, filled from the opening arguments and shown with
 * Caliburn settings. When a parent window exists and belongs to another thread, each picker,
 * dialog and bring-to-front call re-invokes itself synchronously through that window's dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Microsoft.Win32;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils.UI;
using JalleRio.Windows.Desktop.ViewModels;

namespace JalleRio.Windows.Desktop.Utils.App
{
    public class ViewManager : IViewManager
    {
        private readonly IObjectFactory objectFactory;
        private readonly ILorvinoWindowManager windowManager;
        private readonly Dictionary<string, WindowState> previousLorvinoEditorState;

        public ViewManager(IObjectFactory objectFactory, ILorvinoWindowManager windowManager)
        {
            this.objectFactory = objectFactory;
            this.windowManager = windowManager;
            previousLorvinoEditorState = new Dictionary<string, WindowState>();
        }

        /// <summary>
        /// The bool in the result is true when an open window was reused and false when a new one
        /// was created.
        /// </summary>
        protected OpenEditorViewResult OpenEditorView<T>(OpenLorvinoArgs args) where T : IEditorViewModel
        {
            var windowId = WindowId.CreateLorvinoWindowId(args.LorvinoDescriptor.Lid);
            var lorvinoWindow = windowManager.GetChildWindow(windowId) as ILorvinoWindow;
            if (lorvinoWindow != null)
            {
                BringWindowToFrontInUIThread(lorvinoWindow);
                return new OpenEditorViewResult(true, lorvinoWindow.EditorViewModel);
            }

            var lorvinoEditorVm = objectFactory.CreateEditorVM<T>(args.LorvinoDescriptor);
            // Download progress and thumbnail come from the card, so the new editor starts with
            // them.
            lorvinoEditorVm.DownloadPercentage = args.LorvinoCardViewModel.ProgressPercentage;
            lorvinoEditorVm.Thumbnail = args.LorvinoCardViewModel.LorvinoCardThumbnailUri;
            lorvinoEditorVm.OpeningMode = args.OpeningMode;

            // Caliburn applies each settings entry to the window property of the same name.
            var settings = new Dictionary<string, object>
            {
                {"Title", args.LorvinoDescriptor.Title}
            };

            // Presenting modes ask ScreenHelper for a centered position on the first secondary
            // screen; with no secondary screen, Left and Top stay unset and the window keeps its
            // default placement.
            if (args.OpeningMode == LorvinoOpeningMode.Present || args.OpeningMode == LorvinoOpeningMode.PresentFromKeycard)
            {
                var secondaryScreen = ScreenHelper.GetFirstSecondaryScreen();
                if (secondaryScreen != null)
                {
                    var centerPosition = ScreenHelper.GetCenterScreenPosition(secondaryScreen, 1024, 650);
                    settings["Left"] = centerPosition.X;
                    settings["Top"] = centerPosition.Y;
                }
            }
            windowManager.ShowWindow(lorvinoEditorVm, settings: settings);

            return new OpenEditorViewResult(false, lorvinoEditorVm);
        }

        public OpenEditorViewResult OpenEditorView(OpenLorvinoArgs args)
        {
            // The public entry point uses ICefEditorViewModel as the editor type.
            return OpenEditorView<ICefEditorViewModel>(args);
        }

        public string PromptUserFileSelection(WindowId windowId, string filter)
        {
            var files = PromptUserFileSelection(windowId, filter, false);
            // Null when the dialog is cancelled, otherwise the first chosen path.
            return files?.FirstOrDefault();
        }

        public string[] PromptUserFilesSelection(WindowId windowId, string filter)
        {
            return PromptUserFileSelection(windowId, filter, true);
        }

        private string[] PromptUserFileSelection(WindowId windowId, string filter, bool multipleSelection)
        {
            var parentWindow = windowManager.GetWindowById(windowId);
            // True only when a parent exists and the caller is on another thread; with no parent
            // the dialog runs on the current thread.
            if (parentWindow?.CheckAccess() == false)
            {
                return parentWindow.Dispatcher.Invoke(new Func<WindowId, string, bool, string[]>(PromptUserFileSelection), windowId, filter, multipleSelection) as string[];
            }

            // Multiselect follows the flag, so FileNames holds one path or several.
            var dialog = new OpenFileDialog { Filter = filter, Multiselect = multipleSelection };
            var dialogResult = dialog.ShowDialog(parentWindow);
            // ShowDialog returns a nullable bool; only true counts as a selection, and anything
            // else returns null.
            if (dialogResult.HasValue && dialogResult.Value)
            {
                return dialog.FileNames;
            }
            return null;
        }

        public string PromptUserFileSaveSelection(WindowId windowId, string filter, string defaultFileName = null)
        {
            var parentWindow = windowManager.GetWindowById(windowId);
            if (parentWindow?.CheckAccess() == false)
            {
                return parentWindow.Dispatcher.Invoke(new Func<WindowId, string, string, string>(PromptUserFileSaveSelection), windowId, filter, defaultFileName) as string;
            }

            // A null default name becomes an empty string, and picking an existing file asks the
            // user to confirm overwriting.
            var dialog = new SaveFileDialog { Filter = filter, OverwritePrompt = true, FileName = defaultFileName ?? "" };
            var dialogResult = dialog.ShowDialog(parentWindow);
            if (dialogResult.HasValue && dialogResult.Value)
            {
                return dialog.FileName;
            }
            return null;
        }

        public string PromptUserFolderSelection(WindowId windowId, string description)
        {
            var parentWindow = windowManager.GetWindowById(windowId);
            if (parentWindow?.CheckAccess() == false)
            {
                return parentWindow.Dispatcher.Invoke(new Func<WindowId, string, string>(PromptUserFolderSelection), windowId, description) as string;
            }

            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = description;

            if (dialog.ShowDialog(parentWindow))
            {
                return dialog.SelectedPath;
            }
            return null;
        }

        public void ShowDialog(IDialogViewModelBase dialog)
        {
            var parentWindow = windowManager.GetWindowById(dialog.ParentWindowId);
            if (parentWindow?.CheckAccess() == false)
            {
                parentWindow.Dispatcher.Invoke(new Action<IDialogViewModelBase>(ShowDialog), dialog);
                return;
            }
            // The dialog window takes the parent's size, position and window state, so it lies
            // over the parent; with no parent the settings are empty.
            var settings = CreateSettingsBasedOnParentWindow(parentWindow);
            windowManager.ShowDialog(dialog, settings: settings);
        }

        public void ShowModelessDialog(IDialogViewModelBase dialog)
        {
            var parentWindow = windowManager.GetWindowById(dialog.ParentWindowId);
            if (parentWindow?.CheckAccess() == false)
            {
                parentWindow.Dispatcher.Invoke(new Action<IDialogViewModelBase>(ShowModelessDialog), dialog);
                return;
            }
            var settings = CreateSettingsBasedOnParentWindow(parentWindow);
            // Same window as ShowDialog, but shown through ShowWindow, so it is not modal and the
            // caller continues at once.
            windowManager.ShowWindow(dialog, settings: settings);
        }

        private Dictionary<string, object> CreateSettingsBasedOnParentWindow(Window parentWindow)
        {
            var settings = new Dictionary<string, object>();

            if (parentWindow != null)
            {
                // Negative sizes are reported to crash reporting but are still copied into the
                // settings.
                if (parentWindow.Width < 0 || parentWindow.Height < 0)
                {
                    IoC.Get<ICrashReporting>().ReportNegativeWidthAndHeight(parentWindow.Width, parentWindow.Height, this, "CreateSettingsBasedOnParentWindow");
                }

                settings["Width"] = parentWindow.Width;
                settings["Height"] = parentWindow.Height;
                settings["Left"] = parentWindow.Left;
                settings["Top"] = parentWindow.Top;
                settings["WindowState"] = parentWindow.WindowState;
            }

            return settings;
        }

        public void ShowLorvinoEditorWindowInFullScreen(WindowId windowId)
        {
            var lorvinoWindow = windowManager.GetChildWindow(windowId) as ILorvinoWindow;
            // Unknown ids and windows that are not editor windows are ignored;
            // RestoreLorvinoEditorWindow leaves full screen on the same window.
            lorvinoWindow?.EnterFullScreen(true);
        }

        public void RestoreLorvinoEditorWindow(WindowId windowId)
        {
            var lorvinoWindow = windowManager.GetChildWindow(windowId) as ILorvinoWindow;
            lorvinoWindow?.EnterFullScreen(false);
        }

        public void FocusOnEditor(WindowId windowId)
        {
            var lorvinoWindow = windowManager.GetChildWindow(windowId) as ILorvinoWindow;
            lorvinoWindow?.FocusOnContent();
        }

        public void CloseAllNonMainWindows()
        {
            windowManager.CloseAllNonMainWindows();
        }

        public virtual void BringWindowToFrontInUIThread(IChildWindow activatableWindow)
        {
            // The window used for the thread check is looked up by id and may be the main window,
            // but BringToFront is called on the given window in both paths.
            var window = windowManager.GetWindowById(activatableWindow.Id);
            if (window?.CheckAccess() == false)
            {
                window.Dispatcher.Invoke(new Action<IChildWindow>(BringWindowToFrontInUIThread), activatableWindow);
                return;
            }
            activatableWindow.BringToFront();
        }
    }
}
