/*
 * Opens the application's extra windows through the window manager, and reuses any matching window
 * that is already open. A follow view is looked up by a window id built from its follow content
 * and brought to the front. The download and updater views are looked up through the windows
 * tracked by ICoreLorvinoWindowManager and activated. Only the updater view returns a result
 * stream, which it takes from its view model.
 */
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using NorbeTia.Interfaces;
using NorbeTia.Models;
using NorbeTia.Models.Update;
using NorbeTia.ViewModels.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using System;
using System.Reactive.Linq;
using Caliburn.Micro;

namespace NorbeTia.Utils.App
{
    public class CoreViewManager : JalleRio.Windows.Desktop.Utils.App.ViewManager, ICoreViewManager
    {
        private readonly ICoreViewModelFactory viewModelFactory;
        private readonly ICoreLorvinoWindowManager windowManager;
        private readonly ITranslationManager translationManager;
        private readonly Dictionary<string, WindowState> previousLorvinoEditorState;
        private readonly Subject<IDialogViewModelBase> dialogRequested;

        public CoreViewManager(ICoreViewModelFactory viewModelFactory, ICoreLorvinoWindowManager windowManager,
            ITranslationManager translationManager, IObjectFactory objectFactory)
            : base(objectFactory, windowManager)
        {
            this.viewModelFactory = viewModelFactory;
            this.windowManager = windowManager;
            this.translationManager = translationManager;
            this.previousLorvinoEditorState = new Dictionary<string, WindowState>();
            this.dialogRequested = new Subject<IDialogViewModelBase>();
        }

        public void OpenFollowLorvinoView(FollowHtml followHtml)
        {
            // Follow content that maps to an existing window id reuses that window instead of
            // creating a new view model.
            var lorvinoWindow = windowManager.GetChildWindow(WindowId.CreateFollowWindowId(followHtml));
            if (lorvinoWindow != null)
            {
                BringWindowToFrontInUIThread(lorvinoWindow);
                return;
            }

            var followVM = viewModelFactory.CreateFollowVM(followHtml);
            // The window title falls back to "Lorvino" when the follow content has no title.
            windowManager.ShowWindow(followVM, null, new Dictionary<string, object>
            {
                ["Title"] = followHtml.Title ?? "Lorvino",
            });
        }

        public void ShowDownloadUpdateView(IDownloadUpdaterViewModel viewModel)
        {
            var downloadWindow = windowManager.GetDownloadUpdateWindow();
            if (downloadWindow != null)
            {
                downloadWindow.Activate();
                return;
            }

            // No window settings are passed here, unlike for the follow view.
            windowManager.ShowWindow(viewModel, null);
        }

        public IObservable<UpdateViewResult> ShowApplicationUpdaterView(IUpdateViewModel viewModel)
        {
            var updaterWindow = windowManager.GetUpdaterWindow();
            if (updaterWindow != null)
            {
                updaterWindow.Activate();
                // If the updater window is already open, the caller gets an empty sequence that
                // completes without a value. Only the caller that opened the window sees the
                // user's choice through DialogResult.
                return Observable.Empty<UpdateViewResult>();
            }

            windowManager.ShowWindow(viewModel, null);
            return viewModel.DialogResult;
        }
    }
}
