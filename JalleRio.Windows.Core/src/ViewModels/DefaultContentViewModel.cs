/*
 * Hosts the Lorvino list view model and the header view model as conductor items and manages their
 * loading and teardown. The constructor subscribes to the authentication result stream so a logout
 * empties the list. Initialize must be awaited once the object is built: it fills the list from
 * the local store, then registers the sync status view model's stop action with a cancellation
 * coordinator and starts it. Dispose ends the authentication subscription and disposes both child
 * view models.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels
{
    public class DefaultContentViewModel : ConductorAllActivateBase<IConductorItemViewModel>, IDefaultContentViewModel
    {
        private readonly ILorvinoListViewModel lorvinoListViewModel;
        private readonly ILorvinoStore lorvinoStore;
        private readonly IHeaderViewModel headerViewModel;
        private readonly ILorvinoDescriptorSyncManager lorvinoDescriptorSyncManager;
        private readonly ILocalCancellationCoordinator localCancellationCoordinator;
        private readonly ISyncStatusViewModel syncStatusViewModel;
        private readonly IUserLorvinoFirstLoadingStatus userLorvinoFirstLoadingStatus;
        private readonly List<IDisposable> subscriptions;

        public DefaultContentViewModel(ILorvinoListViewModel lorvinoListViewModel, ILorvinoStore lorvinoStore,
                                       IHeaderViewModel headerViewModel,
                                       ILorvinoDescriptorSyncManager lorvinoDescriptorSyncManager,
                                       IUserAuthenticator userAuthenticator,
                                       ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory,
                                       ISyncStatusViewModel syncStatusViewModel,
                                       IUserLorvinoFirstLoadingStatus userLorvinoFirstLoadingStatus)
        {
            this.lorvinoListViewModel = lorvinoListViewModel;
            this.lorvinoStore = lorvinoStore;
            this.headerViewModel = headerViewModel;
            this.lorvinoDescriptorSyncManager = lorvinoDescriptorSyncManager;

            this.syncStatusViewModel = syncStatusViewModel;
            this.userLorvinoFirstLoadingStatus = userLorvinoFirstLoadingStatus;

            // The coordinator is requested with the Exit and Logout reasons combined into one
            // flags value. Initialize later registers a disposable on it that calls
            // StopSyncStatusViewModel.
            localCancellationCoordinator = localCancellationCoordinatorFactory.GetLocalCancellationCoordinator(
                CancellationReason.Exit | CancellationReason.Logout);

            // The subscription is stored so Dispose can end it. Each AuthenticationResult pushed
            // by the stream goes to UserAuthenticationStatusChanged.
            subscriptions = new List<IDisposable>
                           {
                            userAuthenticator.AuthenticationResultCachedStream.Subscribe(UserAuthenticationStatusChanged)
                           };

            EnsureItem(lorvinoListViewModel);
            EnsureItem(headerViewModel);
        }

        public IHeaderViewModel HeaderViewModel
        {
            get { return headerViewModel; }
        }

        public ILorvinoListViewModel LorvinoListViewModel
        {
            get { return lorvinoListViewModel; }
        }

        public async Task Initialize()
        {
            // The list is loaded from the store before the stop action is registered and the sync
            // status view model is started. This means Start runs only after the local load has
            // finished.
            await InitializeLorvinoListFromLocalLorvinoStore();
            localCancellationCoordinator.Register(System.Reactive.Disposables.Disposable.Create(StopSyncStatusViewModel));
            syncStatusViewModel.Start();
        }

        private async Task InitializeLorvinoListFromLocalLorvinoStore()
        {
            // IsLorvinoListLoadingFromStore is true only while the awaited store load runs.
            // IsAnyLorvinoDescriptorLoaded is set before the load begins.
            syncStatusViewModel.IsLorvinoListLoadingFromStore = true;
            userLorvinoFirstLoadingStatus.IsAnyLorvinoDescriptorLoaded = true;
            await lorvinoListViewModel.LoadLorvinoDescriptorsFromLorvinoStoreAsync();
            syncStatusViewModel.IsLorvinoListLoadingFromStore = false;
        }

        public void Dispose()
        {
            // The list is cleared after disposal, so a second Dispose call finds no subscriptions
            // to dispose again.
            subscriptions.DisposeAll();
            subscriptions.Clear();

            lorvinoListViewModel.Dispose();
            headerViewModel.Dispose();
        }

        public virtual void UserAuthenticationStatusChanged(AuthenticationResult value)
        {
            // Only the UserLoggedOut event clears the list; every other authentication event is
            // ignored.
            if (value.AuthenticationEvent == AuthenticationEvent.UserLoggedOut)
                lorvinoListViewModel.ClearLorvinoList();
        }

        private void StopSyncStatusViewModel()
        {
            syncStatusViewModel.Stop();
        }
    }
}
