/*
 * Builds view models, commands and file creators by resolving them from a dependency container and
 * then giving each the values it needs, so callers never touch the container directly. Editor view
 * models and portable file creators get their input after resolution, through a property or an
 * Initialize call. Download and upload commands get theirs as constructor arguments, passed
 * through the container's typed Get overloads. Creating cards and license dialogs is left to
 * subclasses, which can use the shared setup helper to copy account data onto the dialog.
 */
namespace JalleRio.Windows.Desktop.Utils.App
{
    using JalleRio.Windows.Common.Interfaces;
    using JalleRio.Windows.Common.Services.Models;
    using JalleRio.Windows.Core.Interfaces;
    using JalleRio.Windows.Core.Interfaces.IO;
    using JalleRio.Windows.Core.Interfaces.Sync;
    using JalleRio.Windows.Core.Models;
    using JalleRio.Windows.Core.Models.Lorvino;
    using JalleRio.Windows.Core.ViewModels.Interfaces;

    public abstract class ObjectFactory : IObjectFactory
    {
        private readonly IDependencyContainer container;

        public ObjectFactory(IDependencyContainer container)
        {
            this.container = container;
        }

        public T Get<T>()
        {
            return this.container.Get<T>();
        }

        public T CreateEditorVM<T>(LorvinoDescriptor lorvinoDescriptor) where T : IEditorViewModel
        {
            // The descriptor is set after the container has built the view model, so the view
            // model's constructor cannot see it.
            var vm = this.container.Get<T>();
            vm.LorvinoDescriptor = lorvinoDescriptor;
            return vm;
        }

        public IPortableFileCreator CreatePortableFileCreator(PortableCreationArgs args)
        {
            // The args are applied through Initialize after resolution rather than by the
            // container, and this happens before the creator is returned.
            var creator = this.container.Get<IPortableFileCreator>();
            creator.Initialize(args);
            return creator;
        }

        public IDownloadCommand CreateDownloadCommand(LorvinoDescriptor lorvinoDescriptor)
        {
            return this.container.Get<IDownloadCommand, LorvinoDescriptor>(lorvinoDescriptor);
        }

        public IUploadCommand CreateUploadCommand(LorvinoDescriptor lorvinoDescriptor, bool forceSynchronization)
        {
            return this.container.Get<IUploadCommand, LorvinoDescriptor, bool>(lorvinoDescriptor, forceSynchronization);
        }

        public abstract ILorvinoCardViewModel CreateLorvinoCard(LorvinoDescriptor lorvinoDescriptor);

        public abstract ILicenseExpirationDialogViewModel CreateLicenseExpirationDialogViewModel(
            UserAccount userAccount,
            bool hasOnlyOtherLicense);

        /// <summary>
        /// Copies the account's email and user id onto the dialog; a null userAccount throws
        /// NullReferenceException.
        /// </summary>
        protected void SetupLicenseExpirationDialogViewModel(
            ILicenseExpirationDialogViewModel dialog,
            UserAccount userAccount,
            bool hasOnlyOtherLicense)
        {
            dialog.Email = userAccount.Email;
            dialog.UserId = userAccount.UserId;
            dialog.HasOnlyOtherLicense = hasOnlyOtherLicense;
        }
    }
}
