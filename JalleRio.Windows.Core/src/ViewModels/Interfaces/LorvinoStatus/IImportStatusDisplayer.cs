/*
 * Creates an import status view model for each import session, and removes it again when given
 * that same instance.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus
{
    [InheritedExport]
    public interface IImportStatusDisplayer
    {
        IImportStatusViewModel AddNewImportSessionStatusViewModel();

        void RemoveImportSession(IImportStatusViewModel importStatusViewModel);
    }
}
