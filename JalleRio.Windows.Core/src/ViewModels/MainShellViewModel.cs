/*
 * Switches the main window between a home screen and a start screen in response to authentication
 * events, exposes login and offline state as change-notifying properties, and routes main-window
 * dialogs into a dialog stack. The constructor subscribes to the authenticator's result and
 * license streams on the UI scheduler, to connection status changes, and to the dialog displayer's
 * requests. An authentication result calls ActivateScreen. That method sets IsLoggedIn, activates
 * either the home or the start view model, and on its first run calls the subclass hook
 * AfterStartup. Dispose releases the stored subscriptions and the child view models.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels
{
    /// <summary>
    /// Abstract conductor with one active item at a time; subclasses supply startup, drop,
    /// string-data and license handling.
    /// </summary>
    public abstract class MainShellViewModel : Conductor<object>.Collection.OneActive, IMainShellViewModel, IDisposable
    {
        private readonly ISplashScreenViewModel splashScreenViewModel;
        private readonly IStartViewModel startViewModel;
        private readonly IFileManager fileManager;
        private readonly IUserAuthenticator userAuthenticator;
        private readonly IViewManager viewManager;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly IGlobalCancellationCoordinator globalCancellationCoordinator;
        private readonly IHomeViewModel homeViewModel;
        private readonly IDialogDisplayer dialogDisplayer;
        private readonly IAutoUpdateManager autoUpdateManager;
        private readonly IDialogStackViewModel dialogStackViewModel;
        private readonly IEditorLoadingTimeMonitoring editorLoadingTimeMonitoring;
        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly IStructuredLogging structuredLogging;
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Holds the subscriptions that Dispose releases, so their handlers stop after disposal.
        /// </summary>
        private readonly List<IDisposable> subscriptions;

        /// <summary>
        /// Starts true and is cleared by the first ActivateScreen call that reaches its end, so
        /// AfterStartup runs once.
        /// </summary>
        private bool isStartup = true;
        private bool isOffline;
        private bool isLoggedIn;

        public MainShellViewModel(
            ISplashScreenViewModel splashScreenViewModel,
            IStartViewModel startViewModel,
            IFileManager fileManager,
            IApplicationInitializer applicationInitializer,
            IUserAuthenticator userAuthenticator,
            IViewManager viewManager,
            IConnectionHealthChecker connectionHealthChecker,
            IGlobalCancellationCoordinator globalCancellationCoordinator,
            IHomeViewModel homeViewModel,
            IDialogDisplayer dialogDisplayer,
            IAutoUpdateManager autoUpdateManager,
            IDialogStackViewModel dialogStackViewModel,
            IEditorLoadingTimeMonitoring editorLoadingTimeMonitoring,
            IPreferencesDataStorage preferencesDataStorage,
            IStructuredLogging structuredLogging,
            ISchedulerHelper schedulerHelper,
            IObjectFactory objectFactory)
        {
            this.splashScreenViewModel = splashScreenViewModel;
            this.startViewModel = startViewModel;
            this.fileManager = fileManager;
            this.userAuthenticator = userAuthenticator;
            this.viewManager = viewManager;
            this.connectionHealthChecker = connectionHealthChecker;
            this.globalCancellationCoordinator = globalCancellationCoordinator;
            this.homeViewModel = homeViewModel;
            this.dialogDisplayer = dialogDisplayer;
            this.autoUpdateManager = autoUpdateManager;
            this.dialogStackViewModel = dialogStackViewModel;
            this.editorLoadingTimeMonitoring = editorLoadingTimeMonitoring;
            this.preferencesDataStorage = preferencesDataStorage;
            this.structuredLogging = structuredLogging;
            this.objectFactory = objectFactory;

            // Clears the display name that the Caliburn.Micro screen base assigns by default.
            DisplayName = null;

            // The authentication and license handlers are observed on the UI scheduler, so
            // ActivateItem and the property changes they cause run there.
            subscriptions = new List<IDisposable>
            {
                userAuthenticator.AuthenticationResultCachedStream.ObserveOn(schedulerHelper.UIScheduler).Subscribe(AuthenticationStatusChanged),
                userAuthenticator.LicenseStateUpdated.ObserveOn(schedulerHelper.UIScheduler).Subscribe(userAccount => HandleLicenseUpdatedAsync(userAccount).Forget()),
                SubscribeToConnectionStateChanges()
            };

            // These subscriptions have no ObserveOn, so DisplayDialog and HideDialog run on
            // whatever thread the displayer's streams emit on.
            dialogDisplayer.DialogRequested.Subscribe(DisplayDialog);
            dialogDisplayer.DialogClosed.Subscribe(HideDialog);
            dialogDisplayer.CloseAllClosableDialogsRequested.Subscribe(_ => CloseAllClosableDialogs());
        }

        private void CloseAllClosableDialogs()
        {
            dialogStackViewModel.CloseAllClosableDialogs();
        }

        public bool IsOffline
        {
            get => isOffline;
            // Returns early when the value is unchanged, so listeners only see real transitions.
            private set
            {
                if (isOffline == value)
                {
                    return;
                }

                isOffline = value;
                NotifyOfPropertyChange(nameof(IsOffline));
            }
        }

        public bool IsLoggedIn
        {
            get => isLoggedIn;
            private set
            {
                if (isLoggedIn == value)
                {
                    return;
                }

                isLoggedIn = value;
                NotifyOfPropertyChange(nameof(IsLoggedIn));
            }
        }

        public IDialogStackViewModel DialogStackViewModel => dialogStackViewModel;

        protected override void OnInitialize()
        {
            // Closes the splash screen before the base initialization runs.
            splashScreenViewModel.TryClose();
            base.OnInitialize();
        }

        public abstract void AfterStartup();

        public virtual void Dispose()
        {
            subscriptions.DisposeAll();
            subscriptions.Clear();

            homeViewModel.Dispose();
            startViewModel.Dispose();
            dialogDisplayer.Dispose();
            editorLoadingTimeMonitoring.Dispose();
        }

        public abstract Task AcceptStringDataAsync(string stringData);

        public abstract bool IsAnyFileDroppableCurrently(IEnumerable<string> files);

        public abstract Task FilesDroppedAsync(IEnumerable<string> files);

        public abstract Task HandleLicenseUpdatedAsync(UserAccount userAccount);

        /// <summary>
        /// Shows the terms-of-use dialog only when the terms are not yet accepted. It then records
        /// the dismissal once the dialog task completes, whatever the dialog's result.
        /// </summary>
        public virtual async Task PreInitialization(bool afterLogin)
        {
            if (!preferencesDataStorage.IsTermsOfUseAccepted)
            {
                await objectFactory.Get<ITermsOfUseDialogViewModel>().ShowDialogAsync();
                preferencesDataStorage.TermsOfUseDialogDismissed();
            }
        }

        public virtual async Task ActivateScreen(ScreenActivationType activationType)
        {
            // Only the login screen counts as logged out, so both home variants set this to true.
            IsLoggedIn = activationType != ScreenActivationType.ActivateLoginScreen;

            if (activationType == ScreenActivationType.ActivateLorvinoList ||
                activationType == ScreenActivationType.ActivateLorvinoListAfterLogin)
            {
                // The home view is made active before the awaits below. As a result, the
                // auto-updater and home initialization start only after pre-initialization,
                // including any terms dialog, has finished.
                ActivateItem(homeViewModel);

                // For example, ActivateLorvinoListAfterLogin passes true here, and
                // ActivateLorvinoList passes false.
                await PreInitialization(activationType == ScreenActivationType.ActivateLorvinoListAfterLogin);

                autoUpdateManager.Initialize();

                await homeViewModel.Initialize();
            }
            else
            {
                ActivateItem(startViewModel);
            }

            // This check comes after the awaits, so AfterStartup runs only once the first
            // activation, including home initialization, is done.
            if (isStartup)
            {
                isStartup = false;

                AfterStartup();
            }
        }

        /// <summary>
        /// Only UserLoggedIn and UserLoggedOut are handled, and any other event is ignored. The
        /// ActivateScreen task is not awaited, so exceptions from it are not seen here.
        /// </summary>
        public virtual void AuthenticationStatusChanged(AuthenticationResult value)
        {
            switch (value.AuthenticationEvent)
            {
                // A stored session maps to ActivateLorvinoList, and a fresh sign-in maps to
                // ActivateLorvinoListAfterLogin.
                case AuthenticationEvent.UserLoggedIn:
                    // Signing in from a stored session maps to ActivateLorvinoList, and a fresh
                    // sign-in maps to ActivateLorvinoListAfterLogin.
                    ActivateScreen(value.IsLoggedInUsingStoredSessionData ? ScreenActivationType.ActivateLorvinoList : ScreenActivationType.ActivateLorvinoListAfterLogin).Forget();
                    break;
                case AuthenticationEvent.UserLoggedOut:
                    // Closes the secondary windows before the start screen is activated, so none
                    // stay open after logout.
                    viewManager.CloseAllNonMainWindows();
                    ActivateScreen(ScreenActivationType.ActivateLoginScreen).Forget();
                    break;
            }
        }

        /// <summary>
        /// A dialog aimed at any other window is ignored here and is not pushed onto the stack.
        /// </summary>
        public virtual void DisplayDialog(IDialogViewModelBase dialog)
        {
            // First only handle dialogs intended for the main window.
            if (dialog.ParentWindowId == WindowId.MainWindow)
            {
                DialogStackViewModel.PushDialog(dialog);
            }
        }

        public virtual void HideDialog(IDialogViewModelBase dialog)
        {
            // First only handle dialogs intended for the main window.
            if (dialog.ParentWindowId == WindowId.MainWindow)
            {
                // The dialog is not passed to PopDialog, so the stack removes whichever entry it
                // treats as its top.
                DialogStackViewModel.PopDialog();
            }
        }

        /// <summary>
        /// Runs the action at once on the calling thread instead of dispatching it.
        /// Caliburn.Micro's NotifyOfPropertyChange goes through this method, so change events are
        /// raised on whichever thread set the property.
        /// </summary>
        protected override void OnUIThread(Action action)
        {
            action();
        }

        private IDisposable SubscribeToConnectionStateChanges()
        {
            // Seeds the property from the current state, so IsOffline is correct before any status
            // change arrives.
            IsOffline = !connectionHealthChecker.IsOnline;

            return connectionHealthChecker.StatusChanged
                                          .Subscribe(
                                              isConnected =>
                                              {
                                                  // StatusChanged is not observed on the UI scheduler,
                                                  // so this setter and its change notification run on
                                                  // the thread that emits the status.
                                                  IsOffline = !isConnected;

                                                  if (!isConnected)
                                                  {
                                                      // Losing the connection starts a global cancellation
                                                      // with the ConnectionChanged reason without awaiting
                                                      // it. Regaining the connection only clears
                                                      // IsOffline.
                                                      globalCancellationCoordinator.CancelAsync(CancellationReason.ConnectionChanged).Forget();
                                                  }
                                              });
        }

        /// <summary>
        /// Selects the screen that ActivateScreen shows. The two list values differ only in the
        /// flag passed to PreInitialization.
        /// </summary>
        public enum ScreenActivationType
        {
            ActivateLorvinoList,
            ActivateLorvinoListAfterLogin,
            ActivateLoginScreen
        }
    }
}
