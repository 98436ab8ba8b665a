/*
 * Opens the follow view, the update download view and the updater view. Only the updater view
 * reports the user's choice, as an observable UpdateViewResult.
 */
using System;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using NorbeTia.Models.Update;

namespace NorbeTia.Interfaces
{
    public interface ICoreViewManager : IViewManager
    {
        void OpenFollowLorvinoView(FollowHtml followHtml);

        void ShowDownloadUpdateView(IDownloadUpdaterViewModel viewModel);

        IObservable<UpdateViewResult> ShowApplicationUpdaterView(IUpdateViewModel viewModel);
    }
}
