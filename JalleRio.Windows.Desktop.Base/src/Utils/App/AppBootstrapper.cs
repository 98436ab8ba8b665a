/*
 * Boots the WPF app through Caliburn.Micro. The constructor builds a SimpleContainer, sets
 * process-wide HTTP defaults and calls Initialize, which leads Caliburn to run Configure, where a
 * BootstrapperConfigurator fills the container. OnStartup sets up view lookup, shows a splash
 * window and runs IApplicationInitializer on a worker thread. ShowMainShell then runs on the UI
 * thread and either shuts down with -1 or shows the main shell and records that startup finished.
 * OnExit hands that flag to IApplicationFinalizer, and dispatcher exceptions are sorted into
 * swallowed, tagged and crash reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using Microsoft.Win32;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Dialogs;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Views.Dialogs;

namespace JalleRio.Windows.Desktop.Utils.App
{
    public abstract class AppBootstrapper : BootstrapperBase
    {
        /// <summary>
        /// Static so the static reporting helpers can read it; once StartDesignTime sets it, crash
        /// and exception reports are dropped.
        /// </summary>
        private static bool IsDesignTime;
        /// <summary>
        /// Caliburn's previous LocateTypeForModelType, kept so the replacement delegate can fall
        /// back to it for view models not in the dialog table.
        /// </summary>
        private Func<Type, DependencyObject, object, Type> originalLocateTypeForModelType;
        /// <summary>
        /// Dialog view model type to view type; filled once in the constructor and read by the
        /// replacement view locator.
        /// </summary>
        private readonly Dictionary<Type, Type> dialogViewModelViewBindings;

        /// <summary>
        /// Set only after ShowMainShell has displayed the main shell; OnExit passes it on so exit
        /// preparation runs only for a fully started app.
        /// </summary>
        private bool isAppInitializationFinished = false;

        /// <summary>
        /// Writes the remote name behind a local drive such as "Z:" into remoteName; length is the
        /// buffer size in characters, and a return of 0 means success.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int WNetGetConnection
        (
            [MarshalAs(UnmanagedType.LPTStr)] string localName,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder remoteName,
            ref int length
        );

        /// <summary>
        /// Passing true lets Caliburn hook the Application's startup, exit and dispatcher-exception
        /// events, which is how OnStartup, OnExit and OnUnhandledException get called.
        /// </summary>
        public AppBootstrapper() : base(true)
        {
            // This virtual builder runs from the constructor, so an override executes before a
            // derived class's own constructor body and cannot rely on fields that body sets.
            dialogViewModelViewBindings = InitializeDialogViewModelViewBindings();
                        
            try
            {
                Container = new SimpleContainer();
                // Process-wide settings: outgoing HTTPS may negotiate TLS 1.0, 1.1 or 1.2, and
                // each host gets at most 8 concurrent connections.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                ServicePointManager.DefaultConnectionLimit = 8;

                // Initialize calls Configure, so Container must be set before this line.
                Initialize();
            }
            catch (Exception ex) when (IsCatchingAppInitExceptions())
            {
                // The exception filter always matches, so every constructor failure is reported
                // and then rethrown unchanged.
                ReportCrash(ex);
                throw;
            }
        }

        private bool IsCatchingAppInitExceptions()
        {
            return true;
        }

        protected override void StartDesignTime()
        {
            IsDesignTime = true;
            base.StartDesignTime();
        }

        /// <summary>
        /// The App has a custom locator that uses ViewModelToViewMap StaticResource for locating Views by ViewModels.
        /// In case of Dialogs this would be annoying because each dialog's ViewModel should have a configuration in ViewModelToViewMap,
        /// which being referenced from the DesktopBase project is impossible because ViewModelToViewMap is a XAML element.
        /// Instead a code level registry is introduced for dialogs ViewModel's View bindings.
        /// </summary>
        /// <returns></returns>
        // ReSharper disable once MemberCanBeMadeStatic.Global
        public virtual Dictionary<Type, Type> InitializeDialogViewModelViewBindings()
        {
            return new Dictionary<Type, Type>
            {
                {typeof(OldLorvinoInOfflineEditorDialogViewModel), typeof(CommonModernDialogView)},
                {typeof(OldLorvinoInOnlineViewerDialogViewModel), typeof(CommonModernDialogView)},
                {typeof(MediaOnlineConversionOfflineErrorViewModel), typeof(CommonModernDialogView)},
                {typeof(CefBrowserMessageViewModel), typeof(CommonModernDialogView)},
                {typeof(RemoveCurrentUserDialogViewModel), typeof(CommonModernDialogView)},
                {typeof(AddLorvinoToFolderDialogViewModel), typeof(AddLorvinoToFolderDialog)},
                {typeof(SaveLorvinoDialogViewModel), typeof(ModernSavingLorvinoDialog)},
                {typeof(MessageBoxViewModel), typeof(MessageBoxView)}
            };
        }

        protected SimpleContainer Container { get; }

        protected override void Configure()
        {
            // Lets message bindings pass "$prezidescriptor" as an action parameter; at invocation
            // Caliburn calls GetLorvinoDescriptorFromActionExecutionContext for the value.
            MessageBinder.SpecialValues.Add("$prezidescriptor", GetLorvinoDescriptorFromActionExecutionContext);
            // The attribute scan over the program's assembly and its own references.
            new BootstrapperConfigurator(GetType().Assembly, Container).Configure();
        }

        /// <summary>
        /// A null from the container becomes an InvalidOperationException, so IoC.Get never hands
        /// back null.
        /// </summary>
        protected override object GetInstance(Type service, string key)
        {
            var instance = Container.GetInstance(service, key);
            if (instance != null)
                return instance;

            throw new InvalidOperationException("Could not locate any instances.");
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return Container.GetAllInstances(service);
        }

        protected override void BuildUp(object instance)
        {
            Container.BuildUp(instance);
        }

        /// <summary>
        /// View lookup is set up first so that every window opened from here on, starting with the
        /// splash, resolves its view through it.
        /// </summary>
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            // Maps any "*.ViewModels.*" type to a view in JalleRio.Windows.Desktop.Views whose
            // name ends in "View".
            ViewLocator.AddNamespaceMapping("*.ViewModels.*", "JalleRio.Windows.Desktop.Views", "View");
            InitializeCustomViewModelViewBindings();

            // Shared by the splash and the worker: closing the splash cancels startup.
            var cancellationSource = new CancellationTokenSource();
            var appInit = IoC.Get<IApplicationInitializer>();

            var splash = IoC.Get<ISplashScreenViewModel>();
            splash.Closed.Subscribe(_ =>
            {
                // If the worker hasn't started yet the task ends Canceled; after that, it is up to
                // the initializer to observe the token.
                cancellationSource.Cancel();
            });

            IoC.Get<ILorvinoWindowManager>().ShowWindow(splash);

            // The continuation runs on the UI context captured here whatever the outcome, so
            // ShowMainShell can touch Application.Current and open windows.
            Task.Run(() => PerformAppInitialization(cancellationSource.Token, appInit), cancellationSource.Token)
                .ContinueWith(ShowMainShell, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// The base version always yields true; an override returning false makes ShowMainShell
        /// shut the app down with exit code -1.
        /// </summary>
        protected virtual async Task<bool> PerformAppInitialization(CancellationToken cancellationToken, IApplicationInitializer appInit)
        {
            await appInit.InitializeApplication(cancellationToken);

            return true;
        }

        /// <summary>
        /// Wraps the locator mapped above: a type in dialogViewModelViewBindings maps straight to
        /// its view, e.g. MessageBoxViewModel to MessageBoxView, and every other type goes through
        /// the saved original.
        /// </summary>
        private void InitializeCustomViewModelViewBindings()
        {
            originalLocateTypeForModelType = 
                ViewLocator.LocateTypeForModelType;

            ViewLocator.LocateTypeForModelType = (vm, dp, o) =>
            {
                Type vmWindowType;
                if (!dialogViewModelViewBindings.TryGetValue(vm, out vmWindowType))
                {
                    //return original window type
                    return originalLocateTypeForModelType(vm, dp, o);
                }

                return vmWindowType;
            };
        }

        /// <summary>
        /// A faulted task is reported and exits with -1, a canceled task or a false result exits
        /// with -1 without a report, and only success shows the main shell.
        /// </summary>
        private async Task ShowMainShell(Task<bool> initTask)
        {
            if (initTask.IsFaulted)
            {
                ReportCrash(new Exception("[IApplicationInitializer failed to initialize lorvino app]", initTask.Exception));
                Application.Current.Shutdown(-1);
            }
            else if (initTask.IsCanceled || 
                     (initTask.Status == TaskStatus.RanToCompletion && initTask.Result == false))
            {
                Application.Current.Shutdown(-1);
            }
            else
            {
                await Task.Delay(0); // only for closing splash window on next tick cycle, so that app is displayed

                DisplayRootViewFor<IMainShellViewModel>();
                // Switched only once the main shell is the root window, so from then on closing
                // that window ends the app.
                Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
                isAppInitializationFinished = true;
            }
        }

        protected override void OnExit(object sender, EventArgs e)
        {
            IoC.Get<IApplicationFinalizer>().Exit(isAppInitializationFinished);
            base.OnExit(sender, e);
        }

        /// <summary>
        /// Checks run in order and the first match wins: MahApps errors are marked handled and
        /// reported with the "mahapps" tag, the window-size error is marked handled silently, and
        /// quota errors and all others are reported as crashes and left unhandled.
        /// </summary>
        protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            if (HandleMahAppsUnhandledExceptions(e))
            {
                ReportException(e.Exception, "mahapps");
                return;
            }

            //issue where the window is created with a width, height to be resized but the values are corrupted
            //exception is:ArgumentException
            //message: Width and Height must be non-negative parameter name: width
            //"Width and Height must be non-negative parameter name: width
            if (IsWidthAndHeightUnhandledException(e))
            {
                e.Handled = true;
                return;
            }

            // here when's best to check if it's a "not enough quota" problem. 
            // We should not send note on ctor, because not enough quota is not due to note's insufficient code, but due to env: number of windows, processes, and their messages
            if (IsNotEnoughQuotaAvailableException(e))
            {
                var customData = GatherCustomDataForNotEnoughQuotaAvailableException();
                ReportCrash(e.Exception, customData);
                return;
            }

            ReportCrash(e.Exception);
        }

        /// <summary>
        /// Requires a Win32Exception whose stack trace passes through
        /// UnsafeNativeMethods.PostMessage; a null stack trace gives false.
        /// </summary>
        private bool IsNotEnoughQuotaAvailableException(DispatcherUnhandledExceptionEventArgs e)
        {
            return e.Exception is Win32Exception && (e.Exception.StackTrace?.Contains("UnsafeNativeMethods.PostMessage") ?? false);
        }

        /// <summary>
        /// Both fragments must appear, tying the ArgumentException to a rectangle built while a
        /// Window restores its bounds.
        /// </summary>
        private bool IsWidthAndHeightUnhandledException(DispatcherUnhandledExceptionEventArgs e)
        {
            return e.Exception is ArgumentException
                && (e.Exception.StackTrace?.Contains(".ctor(Double x, Double y, Double width, Double height)") ?? false)
                && (e.Exception.StackTrace?.Contains("System.Windows.Window.UpdateDimensionsToRestoreBounds") ?? false);
        }

        /// <summary>
        /// For a root on drive Z, "Z:\" is trimmed to "Z:" and passed to WNetGetConnection; on a 0
        /// return with a non-empty buffer the share's remote name replaces the whole storage path.
        /// Any exception keeps the value held so far, possibly empty.
        /// </summary>
        private string TryGetRealUserStoragePath()
        {
            var result = string.Empty;
            try
            {
                var userStoragePathProvider = IoC.Get<IUserStoragePathProvider>();
                result = userStoragePathProvider.LorvinoStorageRoot ?? string.Empty;

                var path = new StringBuilder(512);
                var pathChars = path.Capacity;
                if (WNetGetConnection(Path.GetPathRoot(result).TrimEnd('\\'), path, ref pathChars) == 0)
                {
                    if (path.Length > 0)
                    {
                        result = path.ToString();
                    }
                }
            }
            catch
            {
                // nop
            }

            return result;
        }

        /// <summary>
        /// If the registry key or value is missing, or the value isn't an int, the exception is
        /// swallowed and an empty dictionary comes back, dropping the storage path as well.
        /// </summary>
        private IDictionary GatherCustomDataForNotEnoughQuotaAvailableException()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows"))
                {
                    var userPostMessageLimit = (int)key.GetValue("USERPostMessageLimit");
                    return new Dictionary<string, string>
                    {
                        ["USERPostMessageLimit"] = userPostMessageLimit.ToString(),
                        ["StoragePath"] = TryGetRealUserStoragePath()
                    };
                }
            }
            catch
            {
                // nop
            }

            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Handles the event when the exception's Source is MahApps.Metro in any casing, or its
        /// lowercased stack trace contains that name; otherwise returns false and leaves the event
        /// untouched.
        /// </summary>
        private bool HandleMahAppsUnhandledExceptions(DispatcherUnhandledExceptionEventArgs exception)
        {
            var ex = exception?.Exception;
            if (ex == null)
            {
                return false;
            }

            if (string.Equals(ex.Source, "MahApps.Metro", StringComparison.OrdinalIgnoreCase))
            {
                exception.Handled = true;
                return true;
            }

            var stackTrace = ex.StackTrace?.ToLower();
            if (string.IsNullOrWhiteSpace(stackTrace))
            {
                return false;
            }

            if (stackTrace.Contains("MahApps.Metro".ToLower()))
            {
                exception.Handled = true;
                return true;
            }

            return false;
        }

        private static void ReportCrash(Exception ex, IDictionary customData = null)
        {
            if (IsDesignTime)
            {
                return;
            }

            // Forwards to the ICrashReporting resolved through IoC, with optional extra data.
            IoC.Get<ICrashReporting>().ReportCrash(ex, customData);
        }

        private static void ReportException(Exception ex, params string[] tags)
        {
            if (IsDesignTime)
            {
                return;
            }

            IoC.Get<ICrashReporting>().ReportException(ex, tags);
        }

        /// <summary>
        /// Returns the descriptor of the nearest ILorvinoDescriptorContainer, checking the source
        /// element's DataContext first and then each logical parent upward; null when context is
        /// null or nothing qualifies.
        /// </summary>
        private static LorvinoDescriptor GetLorvinoDescriptorFromActionExecutionContext(ActionExecutionContext context)
        {
            if (context == null) return null;
            var element = context.Source;
            var dataContext = element.DataContext as ILorvinoDescriptorContainer;
            if (dataContext != null)
                return dataContext.LorvinoDescriptor;

            DependencyObject parent = context.Source.Parent;
            while (parent != null)
            {
                var type = FindDataContextType<ILorvinoDescriptorContainer>(parent);
                if (type != null)
                {
                    return type.LorvinoDescriptor;
                }
                parent = LogicalTreeHelper.GetParent(parent);
            }

            return null;
        }

        /// <summary>
        /// Reads DataContext from a FrameworkElement, else a FrameworkContentElement; other objects
        /// and non-matching contexts give null.
        /// </summary>
        protected static TDataContextType FindDataContextType<TDataContextType>(DependencyObject parent)
            where TDataContextType : class
        {
            var result = (parent as FrameworkElement)?.DataContext as TDataContextType;
            if (result != null)
                return result;

            result = (parent as FrameworkContentElement)?.DataContext as TDataContextType;

            return result;
        }
    }
}
