using Caliburn.Micro;
using JalleRio.Windows.Core.ViewModels.Dialogs;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Utils.App;
using JalleRio.Windows.Desktop.Views.Dialogs;
using JalleRio.Windows.Desktop.Views.Dialogs.ShareDialog;
using NorbeTia.ViewModels.Dialogs;
using NorbeTia.Views.Dialogs;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace NorbeTia.Utils.App
{
    /// <summary>
    /// Allows for customization of the bootstrapper for Desktop Editor.
    /// </summary>
    public class CoreAppBootstrapper : AppBootstrapper
    {
        public override Dictionary<Type, Type> InitializeDialogViewModelViewBindings()
        {
            // Dictionary.Add throws on a duplicate key, so a view model the base already maps
            // cannot be added again here.
            var dialogViewModelBindings = base.InitializeDialogViewModelViewBindings();
            dialogViewModelBindings.Add(typeof(CoreLicenseExpirationDialogViewModel), typeof(CommonModernDialogView));
            dialogViewModelBindings.Add(typeof(InsufficientDiskSpaceForMigrationViewModel), typeof(CommonModernDialogView));
            dialogViewModelBindings.Add(typeof(TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModel), typeof(CommonModernDialogView));
            dialogViewModelBindings.Add(typeof(PezImportConflictDialogViewModel), typeof(CommonModernDialogView));
            dialogViewModelBindings.Add(typeof(PezImportFailureDialogViewModel), typeof(CommonModernDialogView));
            dialogViewModelBindings.Add(typeof(MediaOnlineConversionRequestViewModel), typeof(CommonModernDialogView));
            dialogViewModelBindings.Add(typeof(FeedbackDialogViewModel), typeof(FeedbackDialogView));
            dialogViewModelBindings.Add(typeof(CoreShareDialogViewModel), typeof(CoreShareDialogView));
            dialogViewModelBindings.Add(typeof(CoreExportPresentationDialogViewModel), typeof(CoreExportPresentationDialog));
            dialogViewModelBindings.Add(typeof(CoreConflictResolutionViewModel), typeof(CoreConflictResolutionView));
            dialogViewModelBindings.Add(typeof(CoreTermsOfUseViewModel), typeof(CommonModernDialogView));
            dialogViewModelBindings.Add(typeof(CoreCollaboratorListViewModel), typeof(CollaboratorListView));

            return dialogViewModelBindings;
        }

        protected override void Configure()
        {
            // Core-specific services are registered first: the container hands out a service's
            // first registration, so they stand over the base scan, which adds the rest.
            var bootstrapperConfigurator = new CoreBootstrapperConfigurator(Container);
            bootstrapperConfigurator.ConfigureCoreSpecificServices();
            base.Configure();
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            // The view-location rules below are added after base startup.
            base.OnStartup(sender, e);

            // Example: NorbeTia.ViewModels.CoreShareDialogViewModel maps to
            // JalleRio.Windows.Desktop.Views.ShareDialogView.
            const string coreViewSearchPattern = @"NorbeTia\.ViewModels\.Core(?<basename>[A-Za-z_]\w*)(?<suffix>ViewModel$)";
            const string coreViewReplacePattern = @"JalleRio.Windows.Desktop.Views.${basename}View";
            const string coreViewSkipPattern = @"NorbeTia\.ViewModels\.Core([A-Za-z_]\w*\.)*[A-Za-z_]\w*ViewModel$";
            // Caliburn.Micro currently uses .Net Regex, which we don't close this pattern properly with \A \z (Match start/end of a string),
            // meaning that it will recognize substring patterns as valid, resulting in some possible wrong view finds, need to put a workaround
            ViewLocator.NameTransformer.AddRule(coreViewSearchPattern, coreViewReplacePattern, coreViewSkipPattern);
            // Fallback for the remaining view models: their views are looked for in
            // NorbeTia.Views with a "View" suffix.
            ViewLocator.AddNamespaceMapping("*.ViewModels.*", "NorbeTia.Views", "View");
        }

        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            // Views and view models are searched only in these three assemblies, so one defined
            // elsewhere is not found.
            return new[]
            {
                Assembly.GetExecutingAssembly(),
                typeof (AppBootstrapper).Assembly,
                typeof(IConductorItemViewModel).Assembly,
            };
        }
    }
}
