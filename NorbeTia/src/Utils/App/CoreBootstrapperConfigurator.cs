/*
 * Fills a Caliburn.Micro SimpleContainer with the application's core services, view models, editor
 * request handlers, and its update, migration, dialog and preference types.
 * ConfigureCoreSpecificServices is the only public entry point. It registers the application
 * initializer, then calls the private groups in turn, and each group adds entries to the one
 * container given to the constructor. Singleton entries yield one shared object for the
 * container's life, PerRequest entries yield a new object on each lookup, and
 * RegisterImplementation lines route a further interface to a type that is already registered. No
 * method here asks the container for an object directly; objects are built later, when other code
 * resolves them.
 */
using Caliburn.Micro;
using NorbeTia.Interfaces;
using NorbeTia.Interfaces.Migration;
using NorbeTia.Interfaces.Lorvino;
using NorbeTia.Utils.Logging;
using NorbeTia.Utils.Migration;
using NorbeTia.Utils.Migration.Migrator;
using NorbeTia.Utils.Lorvino;
using NorbeTia.Utils.Sync;
using NorbeTia.ViewModels;
using NorbeTia.ViewModels.Dialogs;
using NorbeTia.ViewModels.Interfaces;
using Lorvino.Pitch.ViewModels;
using JalleRio.Windows.Common.Factory;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces.Core;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils;
using JalleRio.Windows.Desktop.Utils.App;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Messaging;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.Offline;
using JalleRio.Windows.Desktop.Utils.Resources;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Desktop.Utils.UI;
using JalleRio.Windows.FakeServices;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Services.Services.Core;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.Utils.Preferences;
using JalleRio.Windows.Core.Utils.Sync;
using JalleRio.Windows.Core.Utils.Sync.CreationArgs;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Dialogs;
using JalleRio.Windows.Core.ViewModels.Factory;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;
using NorbeTia.Utils.Cef.Interfaces;
using NorbeTia.Utils.Cef.RequestHandling;
using NorbeTia.Utils.Cef.RequestHandling.Follow;
using NorbeTia.Utils.IO;
using NorbeTia.Utils.Update;
using NorbeTia.Utils.Cef;
using JalleRio.Windows.Core;
using JalleRio.Windows.Core.Utils.Logging;
using JalleRio.Windows.Common.Logging.Interfaces;

namespace NorbeTia.Utils.App
{
    /// <summary>
    /// Holds no state other than the container, so creating it has no effect until
    /// ConfigureCoreSpecificServices is called on it.
    /// </summary>
    public class CoreBootstrapperConfigurator
    {
        /// <summary>
        /// The container every Configure method writes into; the caller keeps ownership and
        /// resolves from it afterwards.
        /// </summary>
        private readonly SimpleContainer container;


        /// <summary>
        /// The container is stored as given, without a null check, so a null argument only fails
        /// once a Configure method first calls it.
        /// </summary>
        public CoreBootstrapperConfigurator( SimpleContainer container )
        {
            this.container = container;
        }


        /// <summary>
        /// Call this once before anything resolves from the container, because each line adds a
        /// fresh entry and calling it twice would register every service a second time.
        /// </summary>
        public void ConfigureCoreSpecificServices()
        {
            // The initializer singleton also answers IUserValidityChecker lookups in the next
            // line, so user checks and start-up work share one object.
            container.Singleton<IApplicationInitializer, CoreApplicationInitializer>();
            container.RegisterImplementation<IUserValidityChecker, IApplicationInitializer>();

            // Registration is lazy, so these calls do not decide the order in which objects get
            // built; the call order matters only where two groups register the same interface.
            ConfigureUtils();
            ConfigureViewModels();
            ConfigureLorvinoFunctionalities();
            ConfigureFlashEditorResourceHandlers();
            ConfigureAutoUpdate();
            ConfigureMigration();
            ConfigureDialogs();
            ConfigurePreferences();
            ConfigureServices();
        }


        private void ConfigureUtils()
        {
            // One window manager object, made when first asked for, is registered under five
            // interfaces, so window handling, the editor status monitor and Caliburn's own
            // IWindowManager all see the same state. Registering the class per interface instead
            // would split that state across separate objects.
            container.Singleton<CoreLorvinoWindowManager, CoreLorvinoWindowManager>();
            container.RegisterImplementation<ICoreLorvinoWindowManager, CoreLorvinoWindowManager>();
            container.RegisterImplementation<ILorvinoWindowManager, CoreLorvinoWindowManager>();
            container.RegisterImplementation<IWindowManager, CoreLorvinoWindowManager>();
            container.RegisterImplementation<IEditorStatusMonitor, CoreLorvinoWindowManager>();
            container.RegisterImplementation<IChildWindowStatusMonitor, CoreLorvinoWindowManager>();

            // Both storage-path interfaces lead to this one singleton, so the core and the shared
            // code read the same path state.
            container.Singleton<ICoreUserStoragePathProvider, CoreUserStoragePathProvider>();
            container.RegisterImplementation<IUserStoragePathProvider, ICoreUserStoragePathProvider>();
            container.Singleton<IUserAuthenticator, CoreUserAuthenticator>();
            // PerRequest: each consumer gets its own media manager, and nothing it holds is shared
            // with other consumers.
            container.PerRequest<IMediaManager, CoreMediaManager>();

            // The store is registered once under its core interface, and the general ILorvinoStore
            // then routes to it, so both views of the store share one instance.
            container.Singleton<ICoreLorvinoStore, CoreLorvinoStore>();
            container.RegisterImplementation<ILorvinoStore, ICoreLorvinoStore>();

            // The object factory is a singleton, whereas several factories further down are
            // PerRequest.
            container.Singleton<IObjectFactory, CoreObjectFactory>();
            container.Singleton<ICoreViewManager, CoreViewManager>();
            container.RegisterImplementation<IViewManager, ICoreViewManager>();

            container.PerRequest<IRemoteLorvinoFilter, CoreRemoteLorvinoFilter>();
            container.PerRequest<IStorageIdentifierProvider, StorageIdentifierProvider>();
            container.PerRequest<IBaseNamespaceProvider, DesktopBaseNamespaceProvider>();
            container.PerRequest<IStyleUpdater, StyleUpdater>();
            container.PerRequest<IApplicationDataUpdater, CoreApplicationDataUpdater>();

            // The editor state lookup, the state machine and the settings manager are singletons,
            // so every editor consumer sees the same state.
            container.Singleton<IInitialEditorStateLookup, CoreInitialEditorStateLookup>();
            container.Singleton<ICoreEditorStateMachine, CoreEditorStateMachine>();
            container.RegisterImplementation<IEditorStateMachine, ICoreEditorStateMachine>();
            container.Singleton<ICoreApplicationSettingsManager, CoreApplicationSettingsManager>();
            container.RegisterImplementation<IApplicationSettingsManager, ICoreApplicationSettingsManager>();

            // The two command factories are told apart by the creation-args type that closes the
            // generic interface. Upload requests resolve the core factory and download requests
            // resolve SyncCommandFactory.
            container.PerRequest<IObjectFactory<ISyncCommand, UploadCommandCreationArgs>, CoreSyncCommandFactory>();
            container.PerRequest<IObjectFactory<ISyncCommand, DownloadCommandCreationArgs>, SyncCommandFactory>();
            // The user-settings storage and the media store are singletons; the media store is
            // also reachable through IMediaStore on the next line.
            container.Singleton<IEditorUserSettingsStorage, CoreEditorUserSettingsStorage>();
            container.Singleton<ICoreMediaStore, CoreMediaStore>();
            container.RegisterImplementation<IMediaStore, ICoreMediaStore>();
            container.PerRequest<IEditorClosingHandler, CoreEditorClosingHandler>();
            container.PerRequest<ICrashReporting, CoreCrashReporting>();
            // The installed, cached and local resource locators are singletons, shared by every
            // consumer.
            container.Singleton<IInstalledResourceLocator, InstalledResourceLocator>();
            container.Singleton<ICachedResourceLocator, CachedResourceLocator>();
            container.Singleton<ILocalResourceManager, LocalResourceManager>();
            container.PerRequest<IPermissionHandler, PermissionHandler>();
            container.Singleton<ILorvinoContactListStore, CoreLorvinoContactListStore>();
            container.PerRequest<ITranslationManager, CoreTranslationManager>();
            container.Singleton<IApplicationFinalizer, CoreApplicationFinalizer>();
            container.Singleton<ILorvinoFilterProvider, LorvinoFilterProvider>();
            // Both XML processor interfaces are bound PerRequest to the same class, so each
            // lookup, even through different interfaces, builds a separate processor that shares
            // no state.
            container.PerRequest<ILorvinoXmlProcessor, CoreLorvinoXmlProcessor>();
            container.PerRequest<ICoreLorvinoXmlProcessor, CoreLorvinoXmlProcessor>();
            // The remote processor and the sync command manager are singletons, so all sync
            // commands pass through one manager instance.
            container.Singleton<IRemoteLorvinoProcessor, RemoteLorvinoProcessor>();
            container.Singleton<ISyncCommandManager, CoreSyncCommandManager>();
            container.PerRequest<ILorvinoSyncUtility, LorvinoSyncUtility>();
            // Registered under the string key "IConflictResolver" as well as the type, then
            // exposed again through IConflictResolver on the next line.
            container.PerRequest<ICoreConflictResolver, CoreConflictResolver>( "IConflictResolver" );
            container.RegisterImplementation<IConflictResolver, ICoreConflictResolver>();
            // One co-edit conflict checker, plus singletons for the connection health-check URL
            // and the logging helpers.
            container.Singleton<ICoreCoeditConflictChecker, CoreCoeditConflictChecker>();
            container.Singleton<IConnectionHealthCheckerUrlProvider, ConnectionHealthCheckerUrlProvider>();
            container.Singleton<ILegacyLogProcessor, LegacyLogProcessor>();
            container.Singleton<IDiagnosticsLoggingHelper, DiagnosticsLoggingHelper>();
        }


        /// <summary>
        /// One migration manager singleton, with three migrator classes registered under the same
        /// ILorvinoMigrator interface.
        /// </summary>
        private void ConfigureMigration()
        {
            container.Singleton<IMigrationPathProvider, MigrationPathProvider>();
            container.Singleton<ILorvinoMigrationManager, PD5LorvinoMigrationManager>();
            // Three PerRequest entries share a single service type; Caliburn's SimpleContainer
            // keeps all of them, so a request for all ILorvinoMigrator instances yields one of
            // each class.
            container.PerRequest<ILorvinoMigrator, Migrator_507_508>();
            container.PerRequest<ILorvinoMigrator, Migrator_504_505_506>();
            container.PerRequest<ILorvinoMigrator, Migrator_Latest>();

            // The migration logging helper is PerRequest, so each migration consumer gets its own
            // helper.
            container.PerRequest<IMigrationLoggingHelper, MigrationLoggingHelper>();
        }


        /// <summary>
        /// Sets up the screens. The shell, home, header and filter-list view models are singletons
        /// that persist while the app runs; dialog-style and editor view models are PerRequest.
        /// </summary>
        private void ConfigureViewModels()
        {
            // Join and login view models are PerRequest, so each time one is shown it starts from
            // a new object.
            container.PerRequest<IJoinPresentationViewModel, JoinPresentationViewModel>();
            container.PerRequest<ILoginViewModel, LoginViewModel>();

            // Registered with a string key matching the interface name, so the start screen can be
            // looked up by that key as well as by type.
            container.Singleton<IStartViewModel, StartViewModel>( "IStartViewModel" );
            container.Singleton<IMainShellViewModel, CoreMainShellViewModel>();
            container.Singleton<IHomeViewModel, CoreHomeViewModel>();
            // The home view model singleton also serves as the filter view model and, below, as
            // both count displayers, so those counts live on the home screen object.
            container.RegisterImplementation<IFilterViewModel, IHomeViewModel>();
            container.Singleton<IHeaderViewModel, HeaderViewModel>();
            container.RegisterImplementation<ISyncedLorvinoCountDisplayer, IHomeViewModel>();
            container.RegisterImplementation<ILocalLorvinoCountDisplayer, IHomeViewModel>();
            container.Singleton<ILorvinoFilterListViewModel, CoreLorvinoFilterListViewModel>( "ILorvinoFilterListViewModel" );
            // Each editor lookup builds a new editor view model.
            container.PerRequest<IEditorViewModel, CoreEditorViewModel>();
            container.PerRequest<ICoreShareDialogViewModel, CoreShareDialogViewModel>();
            container.PerRequest<ICoreCollaboratorListViewModel, CoreCollaboratorListViewModel>();
            container.PerRequest<ITermsOfUseDialogViewModel, CoreTermsOfUseViewModel>();
            // The view-model factory is PerRequest and also answers IViewModelFactory on the next
            // line.
            container.PerRequest<ICoreViewModelFactory, CoreViewModelFactory>();
            container.RegisterImplementation<IViewModelFactory, ICoreViewModelFactory>();

            container.PerRequest<ISettingsViewModel, CoreSettingsViewModel>();
            container.PerRequest<IFollowViewModel, FollowViewModel>();

            // The card view-model factory takes LorvinoCardViewModelCreationArgs and is a
            // singleton.
            container.Singleton<IObjectFactory<ILorvinoCardViewModel, LorvinoCardViewModelCreationArgs>, CoreLorvinoCardViewModelFactory>();
            // One synchronized card collection answers three getter interfaces: presentation
            // status keyed by Oid, and export status and card view models keyed by Lid.
            container.Singleton<ISynchronizedLorvinoCardViewModelCollection, SynchronizedLorvinoCardViewModelCollection>();
            container.RegisterImplementation<ILorvinoStatusViewModelGetter<IPresentationStatusViewModel, Oid>, ISynchronizedLorvinoCardViewModelCollection>();
            container.RegisterImplementation<ILorvinoStatusViewModelGetter<IExportStatusViewModel, Lid>, ISynchronizedLorvinoCardViewModelCollection>();
            container.RegisterImplementation<ILorvinoStatusViewModelGetter<ILorvinoCardViewModel, Lid>, ISynchronizedLorvinoCardViewModelCollection>();
        }


        /// <summary>
        /// Most operations are keyed PerRequest entries whose keys repeat the interface names. The
        /// PEZ importer and exporter are singletons, so every caller shares one of each.
        /// </summary>
        private void ConfigureLorvinoFunctionalities()
        {
            container.PerRequest<ILorvinoCopier, LorvinoCopier>( "ILorvinoCopier" );
            container.PerRequest<ILorvinoOpener, LorvinoOpener>( "ILorvinoOpener" );
            container.PerRequest<IPezStructureImporter, PezStructureImporter>();
            container.PerRequest<INewLorvinoCreator, NewLorvinoCreator>( "INewLorvinoCreator" );
            container.PerRequest<ILorvinoRelocator, LorvinoRelocator>( "ILorvinoRelocator" );
            container.PerRequest<IPezFileCreator, PezFileCreator>();
            container.Singleton<IPezFileImporter, PezFileImporter>( "IPezFileImporter" );
            container.Singleton<IPezFileExporter, PezFileExporter>( "IPezFileExporter" );
            container.PerRequest<IPortableFileCreator, CorePortableFileCreator>();

            // The share, share-via-link and privacy functionalities are keyed PerRequest entries,
            // so each use builds a new object.
            container.PerRequest<ILorvinoShareFunctionality, LorvinoShareFunctionality>( "ILorvinoShareFunctionality" );
            container.PerRequest<ILorvinoShareViaLinkFunctionality, CoreShareViaLinkFunctionality>( "ILorvinoShareViaLinkFunctionality" );
            container.PerRequest<ILorvinoPrivacyFunctionality, CoreLorvinoPrivacyFunctionality>( "ILorvinoPrivacyFunctionality" );
        }


        /// <summary>
        /// Registers the handlers for the Flash editor's CEF requests. Nearly all are PerRequest,
        /// so each editor or request handler gets its own set.
        /// </summary>
        private void ConfigureFlashEditorResourceHandlers()
        {
            container.PerRequest<IFlashResourceHandler, FlashResourceHandler>();
            container.PerRequest<IFontResourceLoader, FontResourceLoader>();
            container.PerRequest<IFlashCrossDomainXmlLoader, FlashCrossDomainXmlLoader>();
            container.PerRequest<IFlashStaticResourceLoader, FlashStaticResourceLoader>();
            container.PerRequest<IFlashTokenGenerator, FlashTokenGenerator>();
            container.PerRequest<IFlashLorvinoLoader, FlashLorvinoLoader>();
            container.PerRequest<IFlashLegacyLogHandler, FlashLegacyLogHandler>();
            container.PerRequest<IFlashLorvinoSaver, FlashLorvinoSaver>();
            // Unlike its neighbours, the speed-test logger is a singleton, so measurements from
            // every editor reach one object.
            container.Singleton<IFlashSpeedTestLogger, FlashSpeedTestLogger>();
            container.PerRequest<IFlashPersonalLibraryHandler, FlashPersonalLibraryHandler>();
            container.PerRequest<IFlashStylesHandler, FlashStylesHandler>();
            container.PerRequest<IFlashMediaInserter, FlashMediaInserter>();
            container.PerRequest<IFlashFullScreenHandler, FlashFullScreenHandler>();
            container.PerRequest<IFlashClipboardProcessor, FlashClipboardProcessor>();
            container.PerRequest<IFlashUserSettingsHandler, FlashUserSettingsHandler>();
            container.PerRequest<IFlashImageSearcher, FlashImageSearcher>();
            container.PerRequest<IFlashInteropServiceHandler, FlashInteropServiceHandler>();
            container.PerRequest<IFlashAviaryResourceLoader, FlashAviaryResourceLoader>();
            container.PerRequest<IContentFromMultipartUpload, ContentFromMultipartUpload>();
            container.PerRequest<IFlashMeetingServiceHandler, FlashMeetingServiceHandler>();
            // The editor request handler is registered for the closed generic
            // IEditorCefRequestHandler<ICoreEditorViewModel>, so a lookup must use exactly that
            // type argument.
            container.PerRequest<IEditorCefRequestHandler<ICoreEditorViewModel>, FlashRequestHandler>();
            container.PerRequest<IFlashCoeditLorvinoHandler, FlashCoeditLorvinoHandler>();

            // Message processing and the follow-mode handlers and loaders are PerRequest, like the
            // editor handlers above.
            container.PerRequest<ICefToNativeMessageProcessor, CefToNativeMessageProcessor>();
            container.PerRequest<IFlashFollowCefRequestHandler, FlashFollowRequestHandler>();
            container.PerRequest<IFlashFollowResourceHandler, FlashFollowResourceHandler>();
            container.PerRequest<IFlashFollowLorvinoLoader, FlashFollowLorvinoLoader>();
            container.PerRequest<IMediaUploadFileProvider, MediaUploadFileProvider>();
            container.PerRequest<ILorvinoMediaLoader, CoreMediaResourceLoader>();
            // The generated resource loader and the CEF runtime wrapper are singletons, so every
            // browser-hosted view uses one runtime object.
            container.Singleton<IGeneratedResourceLoader, CoreGeneratedResourceLoader>();
            container.Singleton<ICefRuntime, CoreCefRuntimeWrapper>();
        }


        /// <summary>
        /// Sets up automatic updates; the manager and the updater are singletons, and the app-cast
        /// parser is PerRequest.
        /// </summary>
        private void ConfigureAutoUpdate()
        {
            container.Singleton<ICoreAutoUpdaterManager, CoreAutoUpdaterManager>();
            // The auto-updater manager is reachable through all three interfaces, and all give the
            // same singleton.
            container.RegisterImplementation<IAutoUpdaterManager, ICoreAutoUpdaterManager>();
            container.RegisterImplementation<IAutoUpdateManager, ICoreAutoUpdaterManager>();
            // The updater is a separate singleton from the manager.
            container.Singleton<ICoreAutoUpdater, CoreAutoUpdater>();
            // A new parser is built for each lookup, so parses share no state.
            container.PerRequest<IAppCastParser, AppCastParser>();
        }


        /// <summary>
        /// One dialog displayer serves both the core and the general dialog interfaces.
        /// </summary>
        private void ConfigureDialogs()
        {
            container.Singleton<ICoreDialogDisplayer, CoreDialogDisplayer>();
            container.RegisterImplementation<IDialogDisplayer, ICoreDialogDisplayer>();
        }


        /// <summary>
        /// Preference data storage, registry storage and localization are singletons, each shared
        /// by all consumers.
        /// </summary>
        private void ConfigurePreferences()
        {
            container.Singleton<IPreferencesDataStorage, PreferencesDataStorage>();
            container.Singleton<IRegistryStorage, CoreRegistryStorage>();
            container.Singleton<ILocalizationManager, LocalizationManager>();
        }


        /// <summary>
        /// Binds ICoreUpdateService to FakeCoreUpdateService from the FakeServices namespace.
        /// ConfigureServices binds the same interface to CoreUpdateService.
        /// </summary>
        private void ConfigureFakeServices()
        {
            container.PerRequest<ICoreUpdateService, FakeCoreUpdateService>();
        }


        /// <summary>
        /// The request factory is a shared singleton, while each lookup of the update service gets
        /// a new CoreUpdateService.
        /// </summary>
        private void ConfigureServices()
        {
            container.Singleton<IFluentRequestFactory, FluentRequestFactory>();
            container.PerRequest<ICoreUpdateService, CoreUpdateService>();
        }
    }
}
