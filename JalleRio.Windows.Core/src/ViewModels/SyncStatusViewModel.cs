/*
 * Drives the sync status area: it combines connectivity, sync-manager activity, store loading,
 * pending command count and button hover into a status text, a tooltip, an icon state and a
 * manual-sync-enabled flag. Events from the connection checker, sync manager and command list set
 * the state properties, whose setters raise notifications and re-run the Update methods; each
 * Update method picks its output by a fixed priority order. Start begins a one-minute timer that
 * refreshes the relative "last synced" text, resubscribes to command counts and starts sync
 * processing, while Stop reverses all three. One shared instance is created, and Dispose releases
 * the long-lived subscriptions.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Core.ViewModels
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SyncStatusViewModel : ScreenBaseWithI18n, ISyncStatusViewModel
    {
        private const string LoadingText = "Loading";
        private const string SyncingStatusText = "SyncingStatusText";
        private const string NotSyncingStatusText = "NotSyncingStatusText";
        private const string NotSyncingStatusTextWithTime = "NotSyncingStatusTextWithTime";

        private const string SingleUnsyncedLorvinoText = "SingleUnsyncedLorvinoText";
        private const string MultipleUnsyncedLorvinoText = "MultipleUnsyncedLorvinoText";
        private const string OfflineText = "Offline";
        private const string OfflineSyncToolTip = "OfflineSyncToolTip";
        private const string MultipleLorvinoSyncingToolTip = "SyncStatusMoreRemaining";
        private const string OneLorvinoSyncingToolTip = "SyncStatusOneRemaining";

        /// <summary>
        /// Interval at which the "not syncing since" text is recomputed, so the relative time it
        /// shows does not go stale.
        /// </summary>
        private static readonly TimeSpan SyncStatusTextUpdateInterval = TimeSpan.FromMinutes(1);
        protected readonly I18n i18n;

        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly ICustomIntervalFormatter customIntervalFormatter;
        private readonly ILorvinoDescriptorFilter lorvinoDescriptorFilter;
        private readonly ISyncManager syncManager;
        private readonly ISyncCommandList syncCommandList;
        private readonly IStructuredLogging structuredLogging;
        /// <summary>
        /// Holds the connection and sync-status subscriptions for the instance's whole lifetime;
        /// they are released only in Dispose, not in Stop.
        /// </summary>
        private readonly CompositeDisposable subscriptions;

        private I18nString syncStatusText;
        private I18nString syncToolTip;
        private SyncProgressState syncProgressState;
        private bool isSyncInProgress;
        private bool isOffline;
        private bool isSyncButtonMouseOver;
        /// <summary>
        /// Set by Start and cleared by StopStatusUpdateTimer; null means no timer is running.
        /// </summary>
        private IDisposable syncStatusTextUpdaterTimer;

        /// <summary>
        /// Last value pushed by the command list; it feeds only the tooltip.
        /// </summary>
        private int syncCommandCount;

        /// <summary>
        /// Command-count subscription, kept apart from the other subscriptions so Stop and Start
        /// can drop and restore it; null means not subscribed.
        /// </summary>
        private IDisposable syncCommandCountChanged;
        private bool isLorvinoListLoadingFromStore;

        [ImportingConstructor]
        public SyncStatusViewModel(
            I18n i18n,
            IPreferencesDataStorage preferencesDataStorage,
            ICustomIntervalFormatter customIntervalFormatter,
            IConnectionHealthChecker connectionHealthChecker,
            ILorvinoDescriptorFilter lorvinoDescriptorFilter,
            ISyncManager syncManager,
            ISyncCommandList syncCommandList,
            IStructuredLogging structuredLogging,
            ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory,
            ILocalizableViewModelHelper localizableViewModelHelper)
            : base(localizableViewModelHelper)
        {
            this.i18n = i18n;
            this.preferencesDataStorage = preferencesDataStorage;
            this.customIntervalFormatter = customIntervalFormatter;
            this.lorvinoDescriptorFilter = lorvinoDescriptorFilter;
            this.syncManager = syncManager;
            this.syncCommandList = syncCommandList;
            this.structuredLogging = structuredLogging;

            this.subscriptions = new CompositeDisposable
                {
                    connectionHealthChecker.StatusChanged.StartWith(connectionHealthChecker.IsOnline).Subscribe(connected =>
                        {
                            IsOffline = !connected;
                            // The IsOffline setter updates only the tooltip, so the status text
                            // and icon are refreshed here.
                            UpdateSyncStatusUI();
                        }),
                    syncManager.SyncStatusChanged.Subscribe(HandleSyncStatusChanged)
                };

            // Subscribing here means tooltip counts are tracked even before Start is called; the
            // later call in Start does nothing while this subscription exists.
            SubscribeToCommandCountChanged();
            // Registers the instance with the coordinator for the Exit cancellation reason.
            localCancellationCoordinatorFactory.GetLocalCancellationCoordinator(Utils.CancellationReason.Exit).Register(this);
        }

        public I18nString SyncStatusText
        {
            get { return syncStatusText; }
            set
            {
                if (value == syncStatusText) return;
                syncStatusText = value;
                NotifyOfPropertyChange(() => SyncStatusText);
            }
        }

        public I18nString SyncToolTip
        {
            get { return syncToolTip; }
            set
            {
                if (value == syncToolTip) return;
                syncToolTip = value;
                NotifyOfPropertyChange(() => SyncToolTip);
            }
        }

        public SyncProgressState SyncProgressState
        {
            get { return syncProgressState; }
            set
            {
                if (value == syncProgressState) return;
                syncProgressState = value;
                NotifyOfPropertyChange(() => SyncProgressState);
            }
        }

        /// <summary>
        /// Mirrors IsLorvinoSyncInProgress; that property's setter raises the change notification
        /// for this one too.
        /// </summary>
        public virtual bool IsSyncInProgress
        {
            get { return IsLorvinoSyncInProgress; }
        }

        public virtual bool IsLorvinoSyncInProgress
        {
            get { return isSyncInProgress; }
            private set
            {
                if (value == isSyncInProgress) return;
                isSyncInProgress = value;

                // Raising IsSyncInProgress here is what keeps bindings on the mirror property
                // working, since that property has no setter.
                NotifyOfPropertyChange(() => IsLorvinoSyncInProgress);
                NotifyOfPropertyChange(() => IsSyncInProgress);
                NotifyOfPropertyChange(() => IsManualSyncEnabled);
                // Updating the UI inside the setter means every sync start or end refreshes the
                // text and icon without the caller doing it.
                UpdateSyncStatusUI();
            }
        }

        public virtual bool IsOffline
        {
            get { return isOffline; }
            set
            {
                if (value == isOffline) return;
                isOffline = value;
                NotifyOfPropertyChange(() => IsOffline);
                NotifyOfPropertyChange(() => IsManualSyncEnabled);
                // Only the tooltip is updated here; callers that change IsOffline also need
                // UpdateSyncStatusUI for the text and icon.
                UpdateSyncToolTip();
            }
        }

        public virtual bool IsLorvinoListLoadingFromStore
        {
            get { return isLorvinoListLoadingFromStore; }
            set
            {
                if (value == isLorvinoListLoadingFromStore) return;
                isLorvinoListLoadingFromStore = value;
                NotifyOfPropertyChange(() => IsLorvinoListLoadingFromStore);
                NotifyOfPropertyChange(() => IsManualSyncEnabled);
                UpdateSyncStatusUI();
            }
        }

        /// <summary>
        /// Manual sync is allowed only when online, not syncing and not loading from the store;
        /// each of those three setters raises a notification for this property.
        /// </summary>
        public virtual bool IsManualSyncEnabled
        {
            get { return !IsOffline && !IsSyncInProgress && !IsLorvinoListLoadingFromStore; }
        }

        public bool IsSyncButtonMouseOver
        {
            get { return isSyncButtonMouseOver; }
            set
            {
                if (value == isSyncButtonMouseOver) return;
                isSyncButtonMouseOver = value;
                NotifyOfPropertyChange(() => IsSyncButtonMouseOver);
                // Hover affects only the icon state, and only when no higher-priority state
                // (offline or active) applies.
                UpdateSyncProgressIconSource();
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            // The command-count subscription is held apart from the composite, so it must be
            // released on its own.
            UnsubscribeFromCommandCountChanged();
            subscriptions.Dispose();
        }

        /// <summary>
        /// Offline takes precedence over pending work; for example a count of 3 while online gives
        /// SyncStatusMoreRemaining(3), a count of 1 gives SyncStatusOneRemaining, and a count of 0
        /// or less clears the tooltip.
        /// </summary>
        private void UpdateSyncToolTip()
        {
            if (IsOffline)
            {
                this.SyncToolTip = i18n.OfflineSyncToolTip;
                return;
            }

            if (syncCommandCount > 0)
            {
                this.SyncToolTip = syncCommandCount > 1
                    ? i18n.SyncStatusMoreRemaining(syncCommandCount)
                    : i18n.SyncStatusOneRemaining;
                return;
            }

            this.SyncToolTip = null;
        }

        /// <summary>
        /// An active event marks sync as running; any inactive event is treated as completion and
        /// stamps the success time.
        /// </summary>
        private void HandleSyncStatusChanged(bool isActive)
        {
            if (isActive)
            {
                IsLorvinoSyncInProgress = true;
                return;
            }

            // The time is written before the flag is cleared because the flag's setter refreshes
            // the status text, which then reads this new time.
            preferencesDataStorage.LastSuccessfulSyncUtcTime = DateTime.UtcNow;

            IsLorvinoSyncInProgress = false;
        }

        private void HandleCommandCountChanged(int commandCount)
        {
            this.syncCommandCount = commandCount;
            UpdateSyncToolTip();
        }

        /// <summary>
        /// Stopping any existing timer first keeps repeated Start calls from stacking several
        /// timers.
        /// </summary>
        public bool Start()
        {
            StopStatusUpdateTimer();

            // The timer fires at once and then every minute, so the text is refreshed right away;
            // callbacks arrive on the timer's scheduler rather than the caller's thread.
            syncStatusTextUpdaterTimer = CreateTimerForSyncStatusTextUpdate().Subscribe(_ => this.UpdateSyncStatusText());

            SubscribeToCommandCountChanged();

            // Returns whatever the sync manager reports when it starts processing.
            return syncManager.StartProcessing();
        }

        public void Stop()
        {
            StopStatusUpdateTimer();
            UnsubscribeFromCommandCountChanged();
            syncManager.StopProcessing();
        }

        /// <summary>
        /// The null check and reset make this safe to call repeatedly, as Dispose and Stop both do.
        /// </summary>
        private void UnsubscribeFromCommandCountChanged()
        {
            if (syncCommandCountChanged != null)
            {
                syncCommandCountChanged.Dispose();
                syncCommandCountChanged = null;
            }
        }

        /// <summary>
        /// The null check keeps the constructor and Start from creating two subscriptions.
        /// </summary>
        private void SubscribeToCommandCountChanged()
        {
            if (syncCommandCountChanged == null)
            {
                syncCommandCountChanged = syncCommandList.AllCommandCountChanged.Subscribe(HandleCommandCountChanged);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed",
            MessageId = "syncStatusTextUpdaterTimer", Justification = "Method disposes it.")]
        public virtual void StopStatusUpdateTimer()
        {
            if (syncStatusTextUpdaterTimer != null)
            {
                syncStatusTextUpdaterTimer.Dispose();
                syncStatusTextUpdaterTimer = null;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can supply a different timer source in place of the real clock.
        /// </summary>
        public virtual IObservable<long> CreateTimerForSyncStatusTextUpdate()
        {
            return Observable.Timer(DateTimeOffset.UtcNow, SyncStatusTextUpdateInterval);
        }

        /// <summary>
        /// The user action is logged on every call, but a new synchronization starts only when none
        /// is already running.
        /// </summary>
        public void RefreshLorvinoList()
        {
            structuredLogging.Log(ActionLogFieldValues.Start, ObjectLogFieldValues.Lorvino, TriggerLogFieldValues.UserInteraction);

            if (!IsLorvinoSyncInProgress)
            {
                syncManager.PerformSynchronization();
            }
        }

        public virtual void UpdateSyncStatusUI()
        {
            UpdateSyncStatusText();
            UpdateSyncProgressIconSource();
        }

        /// <summary>
        /// Priority order: Offline, then Active while syncing or loading from the store, then
        /// Hover, then Inactive; for example, going offline mid-sync shows Offline.
        /// </summary>
        public virtual void UpdateSyncProgressIconSource()
        {
            if (IsOffline)
            {
                SyncProgressState = SyncProgressState.Offline;
                return;
            }
            if (IsSyncInProgress || IsLorvinoListLoadingFromStore)
            {
                SyncProgressState = SyncProgressState.Active;
                return;
            }
            if (IsSyncButtonMouseOver)
            {
                SyncProgressState = SyncProgressState.Hover;
                return;
            }
            SyncProgressState = SyncProgressState.Inactive;
        }

        /// <summary>
        /// Priority order: offline, store loading, syncing, then the "not syncing" text, which
        /// includes the relative time since the last recorded success once one exists.
        /// </summary>
        public virtual void UpdateSyncStatusText()
        {
            if (IsOffline)
            {
                this.SyncStatusText = i18n.Offline;
                return;
            }

            if (IsLorvinoListLoadingFromStore)
            {
                this.SyncStatusText = i18n.Loading;
                return;
            }

            if (IsLorvinoSyncInProgress)
            {
                this.SyncStatusText = i18n.SyncingStatusText;
                return;
            }

            // The stored time stays null until the first inactive sync event, so the plain text
            // appears only before any sync has finished.
            if (preferencesDataStorage.LastSuccessfulSyncUtcTime != null)
            {
                this.SyncStatusText = i18n.NotSyncingStatusTextWithTime(
                    customIntervalFormatter.GetCustomTranslatedIntervalText(preferencesDataStorage.LastSuccessfulSyncUtcTime.Value));
                return;
            }

            this.SyncStatusText = i18n.NotSyncingStatusText;
        }
    }
}
