/*
 * Disposable CEF resource handler bound to follow content through SetFollowHtml.
 */
using System;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface IFlashFollowResourceHandler : ICefResourceHandler, IDisposable
    {
        void SetFollowHtml(FollowHtml followHtml);
    }
}
