/*
 * Disposable CEF request handler for a follow view, bound to its content through SetFollowHtml.
 */
using System;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface IFlashFollowCefRequestHandler : ICefRequestHandler, IDisposable
    {
        void SetFollowHtml(FollowHtml followHtml);
    }
}
