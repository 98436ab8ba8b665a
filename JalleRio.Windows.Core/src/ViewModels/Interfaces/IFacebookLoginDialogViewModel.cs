/*
 * Login dialog screen for Facebook that also pushes FacebookLoginEvent results to subscribers,
 * exposes the login address and tracks whether the page has loaded.
 */
using System;
using Caliburn.Micro;
using JalleRio.Windows.Core.Models;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    public interface IFacebookLoginDialogViewModel : IScreen, IObservable<FacebookLoginEvent>
    {
        Uri FacebookLoginUri { get; }
        bool FacebookLoginPageLoaded { get; set; }

        void OnNavigatedToFacebookUri(Uri uri);
        void ClearCookies();
    }
}
