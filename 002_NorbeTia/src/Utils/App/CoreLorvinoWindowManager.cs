using System;
using System.Windows;
using NorbeTia.Interfaces;
using NorbeTia.Views;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;

namespace NorbeTia.Utils.App
{
    public class CoreLorvinoWindowManager : JalleRio.Windows.Desktop.Utils.App.LorvinoWindowManager, ICoreLorvinoWindowManager
    {
        private Window updaterWindow;
        private Window downloadUpdateWindow;

        public Window GetDownloadUpdateWindow() => downloadUpdateWindow;

        public Window GetUpdaterWindow() => updaterWindow;

        protected override ILorvinoWindow CreateWindowForLorvino(object model, object view)
        {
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
