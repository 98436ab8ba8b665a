/*
 * MEF-exported factory. Get<T> is unconstrained, and each Create method builds one object from a
 * LorvinoDescriptor, portable args or a user account. CreateEditorVM is constrained to
 * IEditorViewModel. CreateUploadCommand adds a forceSynchronization flag, and
 * CreateLicenseExpirationDialogViewModel adds a hasOnlyOtherLicense flag.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface IObjectFactory
    {
        T Get<T>();

        T CreateEditorVM<T>(LorvinoDescriptor lorvinoDescriptor) where T : IEditorViewModel;
        IDownloadCommand CreateDownloadCommand(LorvinoDescriptor lorvinoDescriptor);
        IUploadCommand CreateUploadCommand(LorvinoDescriptor lorvinoDescriptor, bool forceSynchronization);
        IPortableFileCreator CreatePortableFileCreator(PortableCreationArgs args);
        ILorvinoCardViewModel CreateLorvinoCard(LorvinoDescriptor lorvinoDescriptor);
        ILicenseExpirationDialogViewModel CreateLicenseExpirationDialogViewModel(UserAccount userAccount, bool hasOnlyOtherLicense);
    }
}
