/*
 * Builds on the shared ObjectFactory and takes every dependency from the container at the moment
 * of each call, not when the factory is constructed. Cards come from a card factory registered in
 * the container. The licence-expiration dialog is built directly with its services, the account's
 * email and a migration flag, and is then set up by the base factory.
 */
using JalleRio.Windows.Common.Factory;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Factory;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Utils.App;
using NorbeTia.Interfaces.Migration;
using NorbeTia.ViewModels.Dialogs;

namespace NorbeTia.Utils.App
{
    /// <summary>
    /// The program's object factory: its presentation cards and its licence-expiration dialog.
    /// </summary>
    public class CoreObjectFactory : ObjectFactory
    {
        /// <summary>
        /// Kept so that each create call can take its services from the container at that point.
        /// </summary>
        private readonly IDependencyContainer container;

        public CoreObjectFactory(IDependencyContainer container)
            : base(container)
        {
            this.container = container;
        }

        /// <summary>
        /// The card factory is taken when a card is made: it reaches the sync command manager,
        /// which takes this factory.
        /// </summary>
        public override ILorvinoCardViewModel CreateLorvinoCard(LorvinoDescriptor lorvinoDescriptor)
        {
            return container.Get<IObjectFactory<ILorvinoCardViewModel, LorvinoCardViewModelCreationArgs>>()
                .Create(new LorvinoCardViewModelCreationArgs(lorvinoDescriptor));
        }

        public override ILicenseExpirationDialogViewModel CreateLicenseExpirationDialogViewModel(UserAccount userAccount, bool hasOnlyOtherLicense)
        {
            // Whether migration is needed is judged for this account once, as the dialog is built,
            // and passed in as a fixed value.
            var dialog = new CoreLicenseExpirationDialogViewModel(container.Get<IDialogDisplayer>(), container.Get<I18n>(), container.Get<IUriNavigator>(),
                userAccount.Email, container.Get<ILorvinoMigrationManager>().IsMigrationNeeded(userAccount));
            // The base setup runs only after construction, on the finished dialog, using the
            // account and the only-other-licence flag.
            SetupLicenseExpirationDialogViewModel(dialog, userAccount, hasOnlyOtherLicense);
            return dialog;
        }
    }
}
