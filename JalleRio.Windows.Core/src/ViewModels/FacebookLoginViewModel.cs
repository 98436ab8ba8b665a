/*
 * Drives an embedded Facebook login page. The constructor configures the login helper with the
 * client id and fetches the login URL once, and the view reports each navigation to
 * OnNavigatedToFacebookUri. When the success URI is reached, the dialog closes and subscribed
 * observers receive one FacebookLoginEvent: cancelled, failed, or carrying the access token.
 * Observers register through Subscribe and are kept in a list.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using JetBrains.Annotations;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels
{
    public class FacebookLoginViewModel : Screen, IFacebookLoginDialogViewModel
    {
        private const string LorvinoClientId = "YOUR_FACEBOOK_APP_ID";
        private readonly IFacebookLoginHelper facebookLoginHelper;
        private readonly Uri facebookLoginUri;
        private readonly List<IObserver<FacebookLoginEvent>> facebookLoginToLorvinoEventObservers;
        private bool facebookLoginPageLoaded;

        public FacebookLoginViewModel(IFacebookLoginHelper facebookLoginHelper)
        {
            this.facebookLoginHelper = facebookLoginHelper;

            // ClientId is assigned before GetLoginUrl is called, and the resulting URL is kept for
            // the view model's lifetime.
            facebookLoginHelper.ClientId = LorvinoClientId;

            facebookLoginUri = this.facebookLoginHelper.GetLoginUrl();

            facebookLoginToLorvinoEventObservers = new List<IObserver<FacebookLoginEvent>>();
        }

        public Uri FacebookLoginUri => facebookLoginUri;

        public bool FacebookLoginPageLoaded
        {
            get { return facebookLoginPageLoaded; }
            set {
                if (value.Equals(facebookLoginPageLoaded))
                    return;

                facebookLoginPageLoaded = value;
                NotifyOfPropertyChange(nameof(FacebookLoginPageLoaded));
            }
        }

        public void OnNavigatedToFacebookUri(Uri uri)
        {
            // Any navigation that is not the login success URI is ignored, and the dialog stays
            // open.
            if (!facebookLoginHelper.IsAtLoginSuccessUri(uri))
                return;

            // The dialog is closed before any event is raised, whatever the outcome.
            CloseFacebookLoginDialog();

            if (facebookLoginHelper.CancelledLogin(uri))
            {
                facebookLoginToLorvinoEventObservers.CallOnNexts(FacebookLoginEvent.CreateCancelledEvent());
                return;
            }

            var facebookAccessToken = facebookLoginHelper.GetFacebookAccessTokenFrom(uri);

            // A missing or already expired token is reported as a failure rather than passed on.
            if (facebookAccessToken == null || facebookAccessToken.IsExpired)
            {
                facebookLoginToLorvinoEventObservers.CallOnNexts(FacebookLoginEvent.CreateFailedEvent());
            }
            else
            {
                facebookLoginToLorvinoEventObservers.CallOnNexts(new FacebookLoginEvent(facebookAccessToken.Token));
            }
        }

        private void CloseFacebookLoginDialog()
        {
            // Any exception from TryClose is swallowed, so observers are still notified even if
            // closing fails.
            try
            {
                TryClose();
            }
            catch
            {
                //throws DisposedException if the window call this before initializing the VM by calling Show()
            }
        }

        public void ClearCookies()
        {
            facebookLoginHelper.ClearCookies();
        }

        public IDisposable Subscribe([NotNull] IObserver<FacebookLoginEvent> observer)
        {
            return facebookLoginToLorvinoEventObservers.SubscribeObserver(observer);
        }
    }
}
