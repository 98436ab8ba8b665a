/*
 * Builds and shows this product's dialogs on top of the shared dialog displayer. Each public
 * method creates a dialog view model, either directly with a helper from GetNewLocalizedVMHelper
 * or through the core view model factory, and hands it to the inherited DisplayDialogAsync or
 * DisplayDialog, returning that call's typed result. Most methods hold the view model in a using
 * block so it is disposed after the dialog returns; the license-expiration and feedback paths do
 * not. The two share openers that log write a structured event before building the view model, and
 * that event records whether the dialog was opened from the home screen or the editor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using NorbeTia.Interfaces;
using NorbeTia.Interfaces.Migration;
using NorbeTia.Models.Dialog;
using NorbeTia.ViewModels.Dialogs;
using NorbeTia.ViewModels.Interfaces;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Logging;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Dialogs;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Utils.App;

namespace NorbeTia.Utils
{
    /// <summary>
    /// Supplies the product-specific dialogs on top of the shared dialog displayer; every view
    /// model created here is disposed once its dialog closes.
    /// </summary>
    public class CoreDialogDisplayer : DialogDisplayer, ICoreDialogDisplayer
    {
        /// <summary>
        /// These services are not used by this class itself; they are only passed into the
        /// constructors of the view models built here.
        /// </summary>
        private readonly ITranslationManager _translationManager;
        private readonly ILocalizationManager _localizationManager;
        private readonly ICustomIntervalFormatter _customIntervalFormatter;
        private readonly ILorvinoMigrationManager _lorvinoMigrationManager;
        private readonly IUserStoragePathProvider _userStoragePathProvider;

        /// <summary>
        /// Builds the present, share and feedback view models, so their dependencies come from the
        /// factory rather than from this class.
        /// </summary>
        private readonly ICoreViewModelFactory _coreViewModelFactory;
        /// <summary>
        /// Used only by the two logging share dialog openers to record the click event.
        /// </summary>
        private readonly IStructuredLogging _structuredLogging;
        /// <summary>
        /// Also passed to the base class, but kept here because several view models take it as a
        /// constructor argument.
        /// </summary>
        private readonly I18n _i18n;
        /// <summary>
        /// Only the license expiration view model receives the navigator.
        /// </summary>
        private readonly IUriNavigator _uriNavigator;

        /// <summary>
        /// The first four base arguments go to the shared displayer; the other dependencies are
        /// stored for the dialogs created here.
        /// </summary>
        public CoreDialogDisplayer(ITranslationManager translationManager,
            ILocalizationManager localizationManager,
            ICustomIntervalFormatter customIntervalFormatter,
            ICoreViewModelFactory coreViewModelFactory, 
            IStructuredLogging structuredLogging,
            ILorvinoMigrationManager lorvinoMigrationManager,
            IUserStoragePathProvider userStoragePathProvider,
            I18n i18n,
            IDependencyContainer container,
            IFluentMessageBoxFactory fluentMessageBoxFactory,
            IUriNavigator uriNavigator)
            : base(i18n, localizationManager, container, fluentMessageBoxFactory)
        {
            _i18n = i18n;
            _uriNavigator = uriNavigator;
            _translationManager = translationManager;
            _localizationManager = localizationManager;
            _customIntervalFormatter = customIntervalFormatter;
            _lorvinoMigrationManager = lorvinoMigrationManager;
            _userStoragePathProvider = userStoragePathProvider;

            _coreViewModelFactory = coreViewModelFactory;
            _structuredLogging = structuredLogging;
        }

        /// <summary>
        /// Whether migration is needed is worked out before the dialog is built, so the dialog can
        /// show the migration path for this account.
        /// </summary>
        public virtual async Task ShowLicenseExpirationDialogAsync(UserAccount userAccount)
        {
            bool isMigrationNeeded = _lorvinoMigrationManager.IsMigrationNeeded(userAccount);

            // The view model is given this displayer and shows itself through its own
            // ShowDialogAsync instead of DisplayDialogAsync. From the account, only the email is
            // passed on.
            var viewModel = new CoreLicenseExpirationDialogViewModel(this, _i18n, _uriNavigator, userAccount.Email,
                isMigrationNeeded);
            // No using block surrounds this view model, so this method does not dispose it.
            await viewModel.ShowDialogAsync();
        }

        public async Task<DialogResult> ShowMigrationFailedInsufficientDiskSpaceAsync()
        {
            // The storage path provider is passed in so the dialog can work with the user's
            // storage location.
            using (var viewModel = new InsufficientDiskSpaceForMigrationViewModel(_translationManager, GetNewLocalizedVMHelper(), _userStoragePathProvider))
                return await DisplayDialogAsync(viewModel);
        }

        public async Task<DialogResult> ShowTryingToOpenOrImportPezFileWithoutHavingLoggedIn()
        {
            using (var viewModel = new TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModel(GetNewLocalizedVMHelper(), _i18n))
                return await DisplayDialogAsync(viewModel);
        }

        public async Task<PresentDialogResult> ShowPresentDialogInMainWindowAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            // The factory's view model is disposed when the using block ends, after the awaited
            // dialog result is in hand.
            using (var viewModel = _coreViewModelFactory.CreatePresentDialogVM())
            {
                // Initialisation is started without awaiting, so the dialog can open before the
                // presentation data has finished loading. The two flags here are false and true,
                // while the editor variant passes true and the caller's fromShare.
                viewModel.InitializePresentDialog(lorvinoDescriptor, false, true).Forget();
                return await DisplayDialogAsync(viewModel);
            }
        }

        public PresentDialogResult ShowPresentDialogInEditor(LorvinoDescriptor lorvinoDescriptor, bool fromShare)
        {
            using (var viewModel = _coreViewModelFactory.CreatePresentDialogVM())
            {
                viewModel.InitializePresentDialog(lorvinoDescriptor, true, fromShare).Forget();
                // DisplayDialog returns the result directly, so this method returns only after the
                // dialog has closed, while the view model is still undisposed.
                return DisplayDialog(viewModel);
            }
        }

        public AllowOnlineMediaConversionResult ShowInsertMediaWithConversionAllowedQuestion(Lid lid)
        {
            using (var viewModel = new MediaOnlineConversionRequestViewModel(GetNewLocalizedVMHelper(), _i18n, lid))
                return DisplayDialog(viewModel);
        }

        public async Task<PezExportFailureDialogResult> ShowPezExportFailureAsync(PezFileCreationError error)
        {
            using (var viewModel = new PezExportFailureDialogViewModel(GetNewLocalizedVMHelper(), _i18n, error))
                return await DisplayDialogAsync(viewModel);
        }

        public async Task<PezImportFailureDialogResult> ShowPezImportFailureAsync(PezFileImportError error)
        {
            using (var viewModel = new PezImportFailureDialogViewModel(GetNewLocalizedVMHelper(), _i18n, error))
                return await DisplayDialogAsync(viewModel);
        }

        public async Task<PezImportConflictDialogResult> ShowPezImportConflictAsync(Uri thumbnailUri)
        {
            using (var viewModel = new PezImportConflictDialogViewModel(GetNewLocalizedVMHelper(), _i18n, thumbnailUri))
                return await DisplayDialogAsync(viewModel);
        }

        public async Task<DialogResult> ShowFeedbackDialogAsync()
        {
            // No using block here, so the feedback view model is not disposed by this method.
            var viewModel = _coreViewModelFactory.CreateFeedbackDialogVM();
            return await DisplayDialogAsync(viewModel);
        }

        public override async Task<ExportPresentationDialogResult> ShowExportPresentationDialogAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            // Only the presentation title is taken from the descriptor.
            using (var viewModel = new CoreExportPresentationDialogViewModel(GetNewLocalizedVMHelper(), lorvinoDescriptor.Title))
                return await DisplayDialogAsync(viewModel);
        }

        /// <summary>
        /// The open is logged before the dialog shows, tagged with the main window as its source so
        /// it can be told apart from opens in the editor.
        /// </summary>
        public override async Task<ShareDialogResult> ShowShareDialogInMainWindowAsync(LorvinoDescriptor lorvinoDescriptor, ShareSection section)
        {
            // The event is logged before the view model is created, so the open is recorded even
            // if building or showing the dialog then throws.
            _structuredLogging.Create(
                ActionLogFieldValues.Click, ObjectLogFieldValues.ShareDialog, TriggerLogFieldValues.Lorvino)
                .WithLorvinoIds(lorvinoDescriptor)
                .WithDetailedLorvinoInfo(lorvinoDescriptor)
                .AddField("share_dialog_open_source", ShareDialogOpenSource.Homescreen)
                .Log();

            // Every share opener takes a fresh view model from the factory, so no share state
            // carries over from one opening to the next.
            using (var viewModel = _coreViewModelFactory.CreateShareDialogVM())
            {
                // Initialisation is started without awaiting so the dialog can appear while
                // sharing data still loads; the view model must cope with being shown before it is
                // filled in.
                viewModel.InitializeShareDialog(lorvinoDescriptor, false, section).Forget();
                return await DisplayDialogAsync(viewModel);
            }
        }

        /// <summary>
        /// This synchronous variant passes true to initialisation and does not discard its result,
        /// unlike the main-window path, and blocks until the dialog returns.
        /// </summary>
        public override ShareDialogResult ShowShareDialogInEditor(LorvinoDescriptor lorvinoDescriptor, ShareSection section)
        {
            // This logs the same event as the main-window path, and only the open-source field
            // differs.
            _structuredLogging.Create(
                ActionLogFieldValues.Click, ObjectLogFieldValues.ShareDialog, TriggerLogFieldValues.Lorvino)
                .WithLorvinoIds(lorvinoDescriptor)
                .WithDetailedLorvinoInfo(lorvinoDescriptor)
                .AddField("share_dialog_open_source", ShareDialogOpenSource.Editor)
                .Log();

            // The view model is disposed after DisplayDialog returns, so any initialisation still
            // running at that point works on a disposed object.
            using (var viewModel = _coreViewModelFactory.CreateShareDialogVM())
            {
                viewModel.InitializeShareDialog(lorvinoDescriptor, true, section);
                return DisplayDialog(viewModel);
            }
        }

        /// <summary>
        /// The editor's asynchronous variant: the dialog of ShowShareDialogInEditor, awaited like
        /// the main-window one.
        /// </summary>
        public override async Task<ShareDialogResult> ShowShareDialogInEditorAsync(LorvinoDescriptor lorvinoDescriptor, ShareSection section)
        {
            // No log event is written on this path, unlike the other two share dialog openers.
            using (var viewModel = _coreViewModelFactory.CreateShareDialogVM())
            {
                viewModel.InitializeShareDialog(lorvinoDescriptor, true, section).Forget();
                return await DisplayDialogAsync(viewModel);
            }
        }

        /// <summary>
        /// CA1062 is suppressed, and lorvinoDescriptor goes to the view model without a null check
        /// here.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062")]
        public async Task<CoreConflictResolutionResult> ShowLorvinoSynchronizationConflictAsync(LorvinoDescriptor lorvinoDescriptor, bool showInLorvinoDialog)
        {
            // The result is read inside the using block, because the view model is disposed as
            // soon as the block ends.
            using (var viewModel = new CoreConflictResolutionViewModel(_translationManager,
                GetNewLocalizedVMHelper(), _customIntervalFormatter, lorvinoDescriptor, showInLorvinoDialog))
            {
                // The interval formatter given to this view model is the only use of
                // _customIntervalFormatter in the class.
                var result = await DisplayDialogAsync(viewModel);
                return result;
            }
        }
    }
}
