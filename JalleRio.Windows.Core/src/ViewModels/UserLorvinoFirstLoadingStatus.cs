/*
 * Keeps one shared flag for whether any Lorvino descriptor has been loaded yet, published both as
 * a bindable property and as an observable stream. The flag is set from outside through its
 * setter; the only change made inside this class is resetting it to false when the authentication
 * stream reports a logout, so a new user starts from the unloaded state. ProgressText is a
 * separate bindable text with no logic of its own. The instance is a shared part exported under a
 * string contract name, and Dispose ends the authentication subscription.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels
{
    [Export("IUserLorvinoFirstLoadingStatus")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class UserLorvinoFirstLoadingStatus : ViewModelBase, IUserLorvinoFirstLoadingStatus
    {
        /// <summary>
        /// Pushes each change of the flag to subscribers; as a plain Subject it does not replay the
        /// current value to late subscribers.
        /// </summary>
        private readonly Subject<bool> isAnyLorvinoDescriptorLoadedChanged;
        private readonly IDisposable subscriptions;

        private bool isAnyLorvinoDescriptorLoaded;
        private string progressText;

        [ImportingConstructor]
        public UserLorvinoFirstLoadingStatus(
            ILorvinoDescriptorSyncManager lorvinoDescriptorSyncManager,
            IUserAuthenticator userAuthenticator)
        {
            this.isAnyLorvinoDescriptorLoadedChanged = new Subject<bool>();
            // Held for the instance's lifetime and released only in Dispose.
            subscriptions = new CompositeDisposable
                {
                    userAuthenticator.AuthenticationResultCachedStream.Subscribe(UserAuthenticationStatusChanged)
                };
        }

        public IObservable<bool> IsAnyLorvinoDescriptorLoadedChanged
        {
            get { return isAnyLorvinoDescriptorLoadedChanged; }
        }

        public bool IsAnyLorvinoDescriptorLoaded
        {
            get { return isAnyLorvinoDescriptorLoaded; }
            set
            {
                if (value == isAnyLorvinoDescriptorLoaded) return;
                isAnyLorvinoDescriptorLoaded = value;
                // The stream is notified before the property-change event, and only when the value
                // actually changes.
                isAnyLorvinoDescriptorLoadedChanged.OnNext(value);
                NotifyOfPropertyChange("IsAnyLorvinoDescriptorLoaded");
            }
        }

        public string ProgressText
        {
            get { return progressText; }
            set
            {
                if (progressText == value)
                {
                    return;
                }
                progressText = value;
                NotifyOfPropertyChange(() => ProgressText);
            }
        }

        public void Dispose()
        {
            subscriptions.Dispose();
        }

        /// <summary>
        /// Only a UserLoggedOut event touches the flag here, resetting it to false. Every other
        /// event leaves it unchanged.
        /// </summary>
        private void UserAuthenticationStatusChanged(AuthenticationResult value)
        {
            if (value.AuthenticationEvent == AuthenticationEvent.UserLoggedOut)
            {
                IsAnyLorvinoDescriptorLoaded = false;
            }
        }
    }
}
