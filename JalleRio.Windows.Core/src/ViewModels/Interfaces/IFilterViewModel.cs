using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// Switches the home list between synced and local Lorvino items.
    /// </summary>
    [InheritedExport]
    public interface IFilterViewModel
    {
        void ShowSyncedPrezis();

        void ShowLocalPrezis();
    }
}
